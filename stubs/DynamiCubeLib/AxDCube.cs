// Stand-in for the DynamiCube 3.0 ActiveX pivot grid (AxDynamiCubeLib.AxDCube), a commercial COM control
// that can't be had here, and Mono's AxHost can't host: a plain control, written from how DynamiCubeForm
// calls it, that pivots the records it is given into a read-only grid, with a drop-down per filter field.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DynamiCubeLib;

namespace AxDynamiCubeLib
{
	public delegate void IDCubeEvents_FetchAttributesEventHandler(object sender, IDCubeEvents_FetchAttributesEvent e);

	public class IDCubeEvents_FetchAttributesEvent
	{
		public CellAttrib cellAttrib;
	}

	public class AxDCube : UserControl, ISupportInitialize
	{
		DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };
		List<object[]> records = new List<object[]>();
		Dictionary<Field, string> filters = new Dictionary<Field, string>();
		List<Field> columnFields = new List<Field>();

		public AxHost.State OcxState { get; set; }
		public bool AutoDataRefresh { get; set; }
		public DCConnectTypes DCConnectType { get; set; }
		public Fields Fields { get; private set; }
		public event EventHandler FetchData;
		public event IDCubeEvents_FetchAttributesEventHandler FetchAttributes;

		public AxDCube()
		{
			Fields = new Fields(this);
			Controls.Add(grid);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void AddRowEx(object[] row)
		{
			records.Add((object[])row.Clone());
		}

		// EXTERNAL mode: the FetchData handler adds the records, then each field's items are read off them
		public void RefreshData()
		{
			records.Clear();
			if (FetchData != null)
				FetchData(this, EventArgs.Empty);
			foreach (Field field in Fields.All)
			{
				IEnumerable<string> names = records.Select(r => r[field.Index].ToString()).Distinct();
				names = field.DataType == (short)DataTypeConstants.DATATYPE_NUMERIC ? names.OrderBy(n => Convert.ToDouble(n)) : names.OrderBy(n => n);
				field.DataItems = names.Select(n => new DataItem(field, n)).ToList();
			}
			foreach (ComboBox old in Controls.OfType<ComboBox>().ToList())
				old.Dispose();
			filters.Clear();
			foreach (Field field in Axis(OrientationConstants.FILTER))
			{
				ComboBox box = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
				box.Items.Add("(All)");
				box.Items.AddRange(field.DataItems.Select(i => i.Caption).ToArray());
				box.SelectedIndex = 0;
				box.SelectedIndexChanged += delegate
				{
					filters[field] = box.SelectedIndex == 0 ? null : field.DataItems[box.SelectedIndex - 1].Name;
					LayOut();
				};
				Controls.Add(box);
				// docked in turn from the last control, so the first filter stays on top
				Controls.SetChildIndex(box, 1);
			}
			LayOut();
		}

		internal void Changed()
		{
			if (AutoDataRefresh)
				LayOut();
		}

		public Field GetDataFieldFromColumn(int column)
		{
			return columnFields[column];
		}

		// the cells' colours are asked for again
		public override void Refresh()
		{
			Colour();
			base.Refresh();
		}

		List<Field> Axis(OrientationConstants orientation)
		{
			return Fields.All.Where(f => f.Orientation == orientation).ToList();
		}

		static bool Matches(object[] record, List<Field> axis, string[] keys)
		{
			for (int i = 0; i < keys.Length; i++)
				if (record[axis[i].Index].ToString() != keys[i])
					return false;
			return true;
		}

		// the item combinations that occur, each field's total line after its items when its footer is shown;
		// a line with fewer keys than the axis has fields is a total
		static void Lines(List<Field> axis, string[] keys, List<object[]> records, List<string[]> lines)
		{
			if (keys.Length == axis.Count)
			{
				lines.Add(keys);
				return;
			}
			Field field = axis[keys.Length];
			foreach (DataItem item in field.DataItems)
			{
				string[] sub = keys.Concat(new[] { item.Name }).ToArray();
				if (records.Any(r => Matches(r, axis, sub)))
					Lines(axis, sub, records, lines);
			}
			if (field.GroupFooterVisible)
				lines.Add(keys);
		}

		static List<string> Captions(List<Field> axis, string[] keys)
		{
			List<string> captions = keys.Select((k, i) => axis[i].DataItems.First(d => d.Name == k).Caption).ToList();
			if (keys.Length < axis.Count)
				captions.Add(keys.Length == 0 ? "Grand Total" : "Total");
			return captions;
		}

		void LayOut()
		{
			List<Field> rowAxis = Axis(OrientationConstants.ROW), colAxis = Axis(OrientationConstants.COL), dataFields = Axis(OrientationConstants.DATA);
			List<object[]> kept = records.Where(r => filters.All(f => f.Value == null || r[f.Key.Index].ToString() == f.Value)).ToList();
			List<string[]> rows = new List<string[]>(), cols = new List<string[]>();
			Lines(rowAxis, new string[0], kept, rows);
			Lines(colAxis, new string[0], kept, cols);

			grid.Rows.Clear();
			grid.Columns.Clear();
			columnFields.Clear();
			foreach (Field field in rowAxis)
			{
				grid.Columns.Add(field.Name, field.Caption);
				columnFields.Add(null);
			}
			foreach (string[] col in cols)
				foreach (Field field in dataFields)
				{
					grid.Columns.Add(null, string.Join(" ", Captions(colAxis, col)) + " " + field.Caption);
					columnFields.Add(field);
				}
			foreach (string[] row in rows)
			{
				DataGridViewRow gridRow = grid.Rows[grid.Rows.Add(Captions(rowAxis, row).ToArray())];
				for (int c = rowAxis.Count; c < columnFields.Count; c++)
				{
					Field field = columnFields[c];
					string[] col = cols[(c - rowAxis.Count) / dataFields.Count];
					List<double> values = kept.Where(r => Matches(r, rowAxis, row) && Matches(r, colAxis, col)).Select(r => Convert.ToDouble(r[field.Index])).ToList();
					double value = values.Count == 0 ? 0 : field.AggregateFunc == AggregateFunctions.AVG ? values.Average() : values.Sum();
					gridRow.Cells[c].Value = values.Count == 0 ? null : value.ToString(field.NumberFormat);
					gridRow.Cells[c].Tag = value;
				}
			}
			Colour();
		}

		// FetchAttributes is asked for each data cell's colour, totals included
		void Colour()
		{
			foreach (DataGridViewRow row in grid.Rows)
				for (int c = 0; c < columnFields.Count; c++)
					if (columnFields[c] != null)
					{
						IDCubeEvents_FetchAttributesEvent e = new IDCubeEvents_FetchAttributesEvent();
						e.cellAttrib = new CellAttrib { Column = c, Value = (double)row.Cells[c].Tag, BackColor = ColorTranslator.ToOle(grid.DefaultCellStyle.BackColor) };
						if (FetchAttributes != null)
							FetchAttributes(this, e);
						row.Cells[c].Style.BackColor = ColorTranslator.FromOle(e.cellAttrib.BackColor);
					}
		}
	}
}
