using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DynamiCubeInDotNet
{
	/// <summary>
	/// Summary description for DynamiCubeForm.
	/// </summary>
	public class DynamiCubeForm : System.Windows.Forms.Form
	{
		private AxDynamiCubeLib.AxDCube axDCube1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBox2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DynamiCubeForm()
		{

			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			if( disposing )
			{
                if (components != null) 
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamiCubeForm));
            this.axDCube1 = new AxDynamiCubeLib.AxDCube();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.axDCube1)).BeginInit();
            this.SuspendLayout();
            // 
            // axDCube1
            // 
            this.axDCube1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.axDCube1.Enabled = true;
            this.axDCube1.Location = new System.Drawing.Point(8, 90);
            this.axDCube1.Name = "axDCube1";
            this.axDCube1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axDCube1.OcxState")));
            this.axDCube1.Size = new System.Drawing.Size(640, 472);
            this.axDCube1.TabIndex = 0;
            this.axDCube1.FetchAttributes += new AxDynamiCubeLib.IDCubeEvents_FetchAttributesEventHandler(this.axDCube1_FetchAttributes);
            this.axDCube1.FetchData += new System.EventHandler(this.axDCube1_FetchData);
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Location = new System.Drawing.Point(520, 8);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(128, 16);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "Show Color Ranges";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(504, 64);
            this.label1.TabIndex = 2;
            this.label1.Text = "DynamiCube 3.0 on a .NET WinForm";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // checkBox2
            // 
            this.checkBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox2.Location = new System.Drawing.Point(520, 32);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(120, 16);
            this.checkBox2.TabIndex = 3;
            this.checkBox2.Text = "Show Totals";
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // DynamiCubeForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(656, 558);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.axDCube1);
            this.Name = "DynamiCubeForm";
            this.Text = "DynamiCube on a .NET WINFORM";
            this.Load += new System.EventHandler(this.DynamiCubeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.axDCube1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// ActiveX controls such as axDCube1 need the single-threaded apartment that the
			// STAThread attribute above gives this thread.
			Application.Run(new DynamiCubeForm());
		}


		private void DynamiCubeForm_Load(object sender, System.EventArgs e)
		{

			// make sure no fetch data events are going to be triggered
			axDCube1.AutoDataRefresh = false;

			// use unbound mode
			axDCube1.DCConnectType = DynamiCubeLib.DCConnectTypes.EXTERNAL;

			// define fields
			DynamiCubeLib.Field field = null;

			// The order of these Add calls fixes each field's slot in bindRow in
			// axDCube1_FetchData, from CategoryName at 0 to Discount at 9; change both together.
			field = axDCube1.Fields.Add("CategoryName", "CategoryName", DynamiCubeLib.OrientationConstants.ROW);
			field = axDCube1.Fields.Add("ProductName", "ProductName", DynamiCubeLib.OrientationConstants.ROW);
			field = axDCube1.Fields.Add("Year", "Year", DynamiCubeLib.OrientationConstants.COL);
			field = axDCube1.Fields.Add("Quarter", "Quarter", DynamiCubeLib.OrientationConstants.COL);
			field = axDCube1.Fields.Add("Month", "Month", DynamiCubeLib.OrientationConstants.COL);
			// Month values arrive as strings; marking the field numeric lets its items order as
			// numbers, so 10 does not come before 2.
			field.DataType = (short)DynamiCubeLib.DataTypeConstants.DATATYPE_NUMERIC;
			field = axDCube1.Fields.Add("Employee", "Employee", DynamiCubeLib.OrientationConstants.FILTER);
			field = axDCube1.Fields.Add("Customer", "Customer", DynamiCubeLib.OrientationConstants.FILTER);
			field = axDCube1.Fields.Add("Sales", "Money Made", DynamiCubeLib.OrientationConstants.DATA);
			field.AggregateFunc = DynamiCubeLib.AggregateFunctions.SUMNA;
			field.NumberFormat = "$#,##0.00";
			field = axDCube1.Fields.Add("Sold", "Items Sold", DynamiCubeLib.OrientationConstants.DATA);
			field.AggregateFunc = DynamiCubeLib.AggregateFunctions.SUMNA;
			field.NumberFormat = "#,##0";
			field = axDCube1.Fields.Add("Discount", "Discount", DynamiCubeLib.OrientationConstants.DATA);
			field.AggregateFunc = DynamiCubeLib.AggregateFunctions.AVG;
			// The % sign scales the stored fraction by 100: a discount of 0.025 shows as "% 2.50".
			field.NumberFormat = "% ##0.00";


			// refresh dcube definition before
			// adding data to make it more efficient
			axDCube1.RefreshData();

			// get back on track
			axDCube1.AutoDataRefresh = true;

			// fix our month and quarter captions
			string[] months = {"Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};

			// DataItems exist once RefreshData has run FetchData. Each Month caption starts as the
			// month number, so "3" becomes months[2], "Mar"; a caption that is not a number from 1
			// to 12 throws.
			foreach (DynamiCubeLib.DataItem item in axDCube1.Fields.Item("Month").DataItems)
			{	

				item.Caption = months[Convert.ToInt32(item.Caption) -1];
			}


			// fix our month and quarter captions
			foreach (DynamiCubeLib.DataItem item in axDCube1.Fields.Item("Quarter").DataItems)
			{	

				item.Caption = "Qtr" + item.Name;
			}

		}

		/// <summary>
		/// Walks customers, their orders and each order's details, adding one cube row per order
		/// detail.
		/// </summary>
		private void axDCube1_FetchData(object sender, System.EventArgs e)
		{

			int recNum = 0;
			// get our conatct oriented dataset
			DataSet ds = GetNorthwindDataSet();


			object[] bindRow = new object[axDCube1.Fields.Count()];

			// let's populate our cube using an array
			// first we go through the customers
			DataTable custTable = ds.Tables["Customers"];
	
			foreach (DataRow cust in custTable.Rows)
			{
				string customer = String.Format("{0} ({1})", cust["CompanyName"], cust["ContactName"]);

				// get all the orders made by this customer...
				DataRow[] orders = cust.GetChildRows("CustomerOrders");
				foreach (DataRow ord in orders)
				{
					// An order with a null OrderDate throws here; a missing employee, product or
					// category parent row throws further down.
					int year = ((DateTime)ord["OrderDate"]).Year;
					int month = ((DateTime)ord["OrderDate"]).Month;
					// Months 1-3 give quarter 1, 4-6 give 2; for November, (11 - 1) / 3 + 1 = 4.
					int quarter = ((month - 1)/3) + 1;

					// get the employee who made the sale
					DataRow empRow = ord.GetParentRow("EmployeeOrders");
					// Last name first, as "LastName, FirstName".
					string employee = string.Format("{1}, {0}", empRow["FirstName"], empRow["LastName"]);

					//now go through all the order details
					DataRow[] details = ord.GetChildRows("OrderDetails");
					foreach (DataRow orderDetail in details)
					{
						// get the product we're talking about
						DataRow productDetail = orderDetail.GetParentRow("DetailProducts");
						DataRow catDetail = productDetail.GetParentRow("ProductCategories");
						int qty = Convert.ToInt32(orderDetail["Quantity"]);
						float price = Convert.ToSingle(orderDetail["UnitPrice"]);
						float discount = Convert.ToSingle(orderDetail["Discount"]);
						// Net amount after discount: 10 at 20.00 with a 0.1 discount gives 180.
						float sold = qty * price * (1 - discount);



						// package up all our data to a variant array to be added to the cube
						bindRow[0] = catDetail["CategoryName"];
						bindRow[1] = productDetail["ProductName"];
						bindRow[2] = year.ToString();
						bindRow[3] = quarter.ToString();
						bindRow[4] = month.ToString();
						bindRow[5] = employee;
						bindRow[6] = customer;
						bindRow[7] = sold.ToString();
						bindRow[8] = qty.ToString();
						bindRow[9] = discount.ToString();

						// add to the cube
						axDCube1.AddRowEx(bindRow);
						recNum++;


					}
				}
			}

			// all done
			ds.Dispose();
			MessageBox.Show(String.Format("{0:#,##0}", recNum) + " record(s) have been added to the cube");
		}


		/// <summary>
		/// Loads six tables whole and links them. ConnectionStrings must hold an entry named
		/// "Northwind", or reading its ConnectionString throws. Relation names must match the
		/// strings FetchData passes to GetChildRows and GetParentRow.
		/// </summary>
		private DataSet GetNorthwindDataSet()
		{

			// create our new dataset
			DataSet ds = new DataSet("Unbound_Cube_Data");

			// get data from NWIND.MDB (should be installed by vb6!)
			string conStr = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;
			System.Data.OleDb.OleDbConnection myCon = new System.Data.OleDb.OleDbConnection(conStr);
			System.Data.OleDb.OleDbDataAdapter myData = new System.Data.OleDb.OleDbDataAdapter("select * from customers", myCon);

			// Fill opens the closed connection itself and closes it again after each call.
			myData.Fill(ds, "Customers");


			myData.SelectCommand = new System.Data.OleDb.OleDbCommand("select * from orders", myCon);
			myData.Fill(ds, "Orders");

			myData.SelectCommand = new System.Data.OleDb.OleDbCommand("select * from employees", myCon);
			myData.Fill(ds, "Employees");

			myData.SelectCommand = new System.Data.OleDb.OleDbCommand("select * from [order details]", myCon);
			myData.Fill(ds, "Details");

			myData.SelectCommand = new System.Data.OleDb.OleDbCommand("select * from products", myCon);
			myData.Fill(ds, "Products");
			
			myData.SelectCommand = new System.Data.OleDb.OleDbCommand("select * from categories", myCon);
			myData.Fill(ds, "Categories");
		
			// create our relationships
			ds.Relations.Add("CustomerOrders", ds.Tables["Customers"].Columns["CustomerID"],
				ds.Tables["Orders"].Columns["CustomerID"], true);

			// Passing true adds a unique key on the parent column and a foreign key on the child,
			// so Add throws on a child row with no parent or on a repeated parent key.
			ds.Relations.Add("OrderDetails", ds.Tables["Orders"].Columns["OrderID"],
				ds.Tables["Details"].Columns["OrderID"], true);

			ds.Relations.Add("EmployeeOrders", ds.Tables["Employees"].Columns["EmployeeID"],
				ds.Tables["Orders"].Columns["EmployeeID"], true);
			
			ds.Relations.Add("DetailProducts", ds.Tables["Products"].Columns["ProductID"],
				ds.Tables["Details"].Columns["ProductID"], true);

			ds.Relations.Add("ProductCategories", ds.Tables["Categories"].Columns["CategoryID"],
				ds.Tables["Products"].Columns["CategoryID"], true);

			// return our dataset with all this data
			return ds;
		}

		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ok - this is the way to set cell attributes
			// at runtime. It is suggested that reports not do this
			// as it will thwart DynamiCubes efficiency. But users don't notice
			// the hit as much as web clients do since it seems more interactive!
			axDCube1.Refresh();
		}

		/// <summary>
		/// Runs per cell. Only Sales cells are coloured, and only while checkBox1 is checked: below
		/// 100 red, below 500 cyan, else green, so 174.60 is cyan; a value of exactly 0 counts as
		/// blank and keeps its colour.
		/// </summary>
		private void axDCube1_FetchAttributes(object sender, AxDynamiCubeLib.IDCubeEvents_FetchAttributesEvent e)
		{

			// we're doing our own formatting
			if (!checkBox1.Checked)
				return;

			// get our datafield to see if this is Sales (cause we need
			// low sales to be colored red, with middle cyan, and high green)
			DynamiCubeLib.Field dataField = axDCube1.GetDataFieldFromColumn(e.cellAttrib.Column);

			// are we on sales?
			if (dataField.Name != "Sales")
				return;

			// see if this is a blank
			if (e.cellAttrib.Value == 0)
				return;

			// we have a pretty simple cutoff...
			// RGB (red is 255, cyan is 16776960, and green is 65280
			if (e.cellAttrib.Value < 100)
				e.cellAttrib.BackColor = 255;
			else if (e.cellAttrib.Value < 500)
				e.cellAttrib.BackColor = 16776960;
			else
				e.cellAttrib.BackColor = 65280;

		}

		/// <summary>
		/// Every field gets the flag, filter and data fields too, so all total lines show or hide
		/// together.
		/// </summary>
		private void checkBox2_CheckedChanged(object sender, System.EventArgs e)
		{
			// just drop through all our fields and turn on/off footer visibility
			foreach (DynamiCubeLib.Field f in axDCube1.Fields)
			{
				f.GroupFooterVisible = checkBox2.Checked;
			}

		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}

		
	}
}
