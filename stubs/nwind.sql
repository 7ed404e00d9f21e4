-- Sample Northwind data made for this project, in place of nwind.mdb: loaded by the OleDb stand-in (OleDb/OleDb.cs).
CREATE TABLE Categories (CategoryID INTEGER PRIMARY KEY, CategoryName TEXT);
INSERT INTO Categories VALUES (1, 'Beverages'), (2, 'Condiments'), (3, 'Seafood');

CREATE TABLE Products (ProductID INTEGER PRIMARY KEY, ProductName TEXT, CategoryID INTEGER);
INSERT INTO Products VALUES (1, 'Chai', 1), (2, 'Chang', 1), (3, 'Aniseed Syrup', 2), (4, 'Genen Shouyu', 2), (5, 'Ikura', 3);

CREATE TABLE Employees (EmployeeID INTEGER PRIMARY KEY, FirstName TEXT, LastName TEXT);
INSERT INTO Employees VALUES (1, 'Nancy', 'Davolio'), (2, 'Andrew', 'Fuller');

CREATE TABLE Customers (CustomerID TEXT PRIMARY KEY, CompanyName TEXT, ContactName TEXT);
INSERT INTO Customers VALUES
	('ALFKI', 'Alfreds Futterkiste', 'Maria Anders'),
	('ANATR', 'Ana Trujillo Emparedados y helados', 'Ana Trujillo'),
	('AROUT', 'Around the Horn', 'Thomas Hardy');

CREATE TABLE Orders (OrderID INTEGER PRIMARY KEY, CustomerID TEXT, EmployeeID INTEGER, OrderDate DATETIME);
INSERT INTO Orders VALUES
	(10248, 'ALFKI', 1, '1996-07-04'),
	(10249, 'ANATR', 2, '1996-10-15'),
	(10250, 'AROUT', 1, '1996-12-05'),
	(10251, 'ALFKI', 2, '1997-01-20'),
	(10252, 'AROUT', 2, '1997-02-11'),
	(10253, 'ANATR', 1, '1997-11-03'),
	(10254, 'ALFKI', 1, '1997-07-22'),
	(10255, 'ANATR', 2, '1997-11-20');

CREATE TABLE [Order Details] (OrderID INTEGER, ProductID INTEGER, UnitPrice REAL, Quantity INTEGER, Discount REAL);
INSERT INTO [Order Details] VALUES
	(10248, 1, 18, 10, 0),
	(10248, 5, 31, 20, 0),
	(10249, 3, 10, 5, 0),
	(10249, 2, 19, 12, 0.25),
	(10250, 4, 15.5, 8, 0.1),
	(10250, 1, 18, 25, 0.2),
	(10251, 5, 31, 40, 0.05),
	(10251, 3, 10, 6, 0.15),
	(10252, 2, 19, 30, 0),
	(10253, 1, 18, 4, 0),
	(10253, 4, 15.5, 20, 0.25),
	(10254, 1, 18, 15, 0.1),
	(10255, 1, 18, 6, 0.05);
