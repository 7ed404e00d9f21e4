// Stand-in for the DynamiCube 3.0 control's types (namespace DynamiCubeLib), a commercial COM control
// that can't be had here: only the members that DynamiCubeForm calls, written from its calls.
using System.Collections;
using System.Collections.Generic;
using AxDynamiCubeLib;

namespace DynamiCubeLib
{
	public enum DCConnectTypes { EXTERNAL }
	public enum OrientationConstants { ROW, COL, FILTER, DATA }
	// a field's DataType 0, its default, is text
	public enum DataTypeConstants { DATATYPE_NUMERIC = 1 }
	public enum AggregateFunctions { SUMNA, AVG }

	public class Fields : IEnumerable
	{
		internal List<Field> All = new List<Field>();
		AxDCube cube;

		internal Fields(AxDCube cube)
		{
			this.cube = cube;
		}

		public Field Add(string name, string caption, OrientationConstants orientation)
		{
			Field field = new Field { Name = name, Caption = caption, Orientation = orientation, Index = All.Count, Cube = cube };
			All.Add(field);
			return field;
		}

		public Field Item(string name)
		{
			return All.Find(f => f.Name == name);
		}

		public int Count()
		{
			return All.Count;
		}

		public IEnumerator GetEnumerator()
		{
			return All.GetEnumerator();
		}
	}

	public class Field
	{
		internal OrientationConstants Orientation;
		internal int Index;
		internal AxDCube Cube;
		bool groupFooterVisible = true;

		public string Name { get; set; }
		public string Caption { get; set; }
		public short DataType { get; set; }
		public AggregateFunctions AggregateFunc { get; set; }
		public string NumberFormat { get; set; }
		public List<DataItem> DataItems { get; internal set; }

		public bool GroupFooterVisible
		{
			get { return groupFooterVisible; }
			set { groupFooterVisible = value; Cube.Changed(); }
		}
	}

	public class DataItem
	{
		internal Field Field;
		string caption;

		internal DataItem(Field field, string name)
		{
			Field = field;
			Name = caption = name;
		}

		public string Name { get; private set; }

		public string Caption
		{
			get { return caption; }
			set { caption = value; Field.Cube.Changed(); }
		}
	}

	public class CellAttrib
	{
		public int Column;
		public double Value;
		// an OLE colour, 0x00BBGGRR
		public int BackColor;
	}
}
