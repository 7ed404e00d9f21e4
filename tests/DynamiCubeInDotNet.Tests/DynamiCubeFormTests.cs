/*
 * Drives DynamiCubeForm through its own check boxes and the cube's filter drop-downs, then reads
 * the results back from the DataGridView inside the cube. Each test builds and shows a fresh form
 * in the constructor and disposes it afterwards, so state from one test never reaches another. The
 * helpers find a row by its two caption cells and a column by its exact header text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DynamiCubeInDotNet.Tests
{
	// Each test opens the form as Main does; the values are worked out by hand from stubs/nwind.sql.
	public class DynamiCubeFormTests : IDisposable
	{
		DynamiCubeForm form;
		AxDynamiCubeLib.AxDCube cube;
		DataGridView grid;

		public DynamiCubeFormTests()
		{
			// the FetchData handler ends in a message box, closed here once it shows
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			// WinForms timer ticks run on the UI thread, so they are serviced inside the message
			// box's modal loop; that is what lets Show return. Every open form other than the form
			// under test is closed.
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is DynamiCubeForm)).ToList())
					box.Close();
			};
			timer.Start();
			form = new DynamiCubeForm();
			form.Show();
			timer.Stop();
			// The cube's other children are the filter combo boxes, so the DataGridView is the
			// only grid among them.
			cube = (AxDynamiCubeLib.AxDCube)form.Controls["axDCube1"];
			grid = cube.Controls.OfType<DataGridView>().Single();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		DataGridViewCell Cell(string row, string column)
		{
			// Joins the category and product captions with "/": a category total gives
			// "Beverages/Total", and the grand total gives "Grand Total/" because its second cell
			// is null. Single throws unless exactly one row matches.
			DataGridViewRow gridRow = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value + "/" + r.Cells[1].Value == row);
			// Headers are the column item captions plus the data field caption, joined by spaces,
			// such as "1997 Qtr4 Nov Money Made".
			return gridRow.Cells[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == column).Index];
		}

		string[] RowLabels()
		{
			return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "/" + r.Cells[1].Value).ToArray();
		}

		void Check(string box, bool isChecked)
		{
			((CheckBox)form.Controls[box]).Checked = isChecked;
		}

		[Fact]
		public void LoadsEachProductUnderItsCategoryAndSalesUnderCalendarMonths()
		{
			Assert.Equal(new[] { "Beverages/Chai", "Beverages/Chang", "Beverages/Total", "Condiments/Aniseed Syrup", "Condiments/Genen Shouyu",
				"Condiments/Total", "Seafood/Ikura", "Seafood/Total", "Grand Total/" }, RowLabels());
			// Keeping only Money Made headers without "Total" leaves one header per month that has
			// sales.
			Assert.Equal(new[] { "1996 Qtr3 Jul", "1996 Qtr4 Oct", "1996 Qtr4 Dec", "1997 Qtr1 Jan", "1997 Qtr1 Feb", "1997 Qtr3 Jul", "1997 Qtr4 Nov" },
				grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).Where(h => h.EndsWith(" Money Made") && !h.Contains("Total")).Select(h => h.Replace(" Money Made", "")));
			// Item order of the field over all years, unlike the headers above, which repeat
			// months under each year and quarter.
			Assert.Equal(new[] { "Jan", "Feb", "Jul", "Oct", "Nov", "Dec" }, cube.Fields.Item("Month").DataItems.Select(i => i.Caption));
			Assert.Equal("$174.60", Cell("Beverages/Chai", "1997 Qtr4 Nov Money Made").Value);
			Assert.Equal("10", Cell("Beverages/Chai", "1997 Qtr4 Nov Items Sold").Value);
			Assert.Equal("% 2.50", Cell("Beverages/Chai", "1997 Qtr4 Nov Discount").Value);
		}

		[Fact]
		public void ShowColorRangesColoursSalesCellsByAmountAndUncheckingClearsThem()
		{
			// A cell the handler leaves alone keeps the default colour, since Colour writes back
			// the colour it handed out.
			int plain = grid.DefaultCellStyle.BackColor.ToArgb();
			Assert.Equal(Color.Red.ToArgb(), Cell("Condiments/Aniseed Syrup", "1996 Qtr4 Oct Money Made").Style.BackColor.ToArgb());
			Assert.Equal(Color.Cyan.ToArgb(), Cell("Beverages/Chai", "1997 Qtr4 Nov Money Made").Style.BackColor.ToArgb());
			// The grand total cell is asked for its colour like any other data cell.
			Assert.Equal(Color.Lime.ToArgb(), Cell("Grand Total/", "Grand Total Money Made").Style.BackColor.ToArgb());
			Assert.Equal(plain, Cell("Beverages/Chang", "1996 Qtr3 Jul Money Made").Style.BackColor.ToArgb());
			Assert.Equal(plain, Cell("Seafood/Ikura", "1996 Qtr3 Jul Items Sold").Style.BackColor.ToArgb());
			Assert.Equal(plain, Cell("Seafood/Ikura", "1996 Qtr3 Jul Discount").Style.BackColor.ToArgb());

			Check("checkBox1", false);
			// ColumnIndex above 1 skips the two caption columns, which have no data field.
			Assert.All(grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).Where(c => c.ColumnIndex > 1), c => Assert.Equal(plain, c.Style.BackColor.ToArgb()));
			Check("checkBox1", true);
			Assert.Equal(Color.Red.ToArgb(), Cell("Condiments/Aniseed Syrup", "1996 Qtr4 Oct Money Made").Style.BackColor.ToArgb());
		}

		[Fact]
		public void ShowTotalsHidesAndShowsTotalLinesThatAggregateTheirRecords()
		{
			Check("checkBox2", false);
			Assert.Equal(new[] { "Beverages/Chai", "Beverages/Chang", "Condiments/Aniseed Syrup", "Condiments/Genen Shouyu", "Seafood/Ikura" }, RowLabels());
			Assert.DoesNotContain(grid.Columns.Cast<DataGridViewColumn>(), c => c.HeaderText.Contains("Total"));

			Check("checkBox2", true);
			Assert.Equal("$711.00", Cell("Beverages/Total", "1996 Total Money Made").Value);
			// Nov is Chai's only 1997 Qtr4 month with sales, so the quarter total equals the
			// $174.60 cell checked in the first test.
			Assert.Equal("$174.60", Cell("Beverages/Chai", "1997 Qtr4 Total Money Made").Value);
			// the average of all thirteen discounts, not of the cells
			Assert.Equal("% 8.85", Cell("Grand Total/", "Grand Total Discount").Value);
		}

		[Fact]
		public void PickingAnEmployeeKeepsOnlyTheirSales()
		{
			// The cube's combo boxes have no names, so this one is found by one of its items.
			// Setting SelectedItem raises SelectedIndexChanged, which sets the filter and lays the
			// grid out again.
			ComboBox employee = cube.Controls.OfType<ComboBox>().Single(b => b.Items.Contains("Fuller, Andrew"));
			employee.SelectedItem = "Fuller, Andrew";
			Assert.Equal("$2,122.60", Cell("Grand Total/", "Grand Total Money Made").Value);
			// Only item combinations that occur in the filtered records get a row, so this product
			// drops out.
			Assert.DoesNotContain("Condiments/Genen Shouyu", RowLabels());

			// "(All)" is index 0, which sets this field's filter back to null.
			employee.SelectedItem = "(All)";
			Assert.Equal("$3,941.70", Cell("Grand Total/", "Grand Total Money Made").Value);
		}
	}
}
