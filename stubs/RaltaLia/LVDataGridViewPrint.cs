// Stand-in for the RaltaLia framework's printing helpers (not available): prints the visible
// columns of a DataGridView page by page, and reads the printer's hard margins.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// Draws the visible columns of a DataGridView as a table, one page per call of
	/// DrawDataGridView, with the column headers on every page.
	/// </summary>
	public class LVDataGridViewPrint
	{
		private const float			CellPadding = 3;

		private DataGridView		mGrid;
		private PrintDocument		mDocument;
		private bool				mCenterOnPage;
		private bool				mWithTitle;
		private string				mTitle;
		private Font				mTitleFont;
		private Color				mTitleColor;
		private bool				mWithPaging;
		private int					mPageNumber;
		private int					mMinimumColumnWidth;
		// First row and first column of the next page to draw.
		private int					mFirstRow;
		private int					mFirstColumn;
		// The page is drawn on Mono's printer graphics (see DrawText).
		private bool				mMonoPrinter;

		/// <summary>
		/// Prints grid on document. The title and the page numbers are kept but not drawn.
		/// </summary>
		public LVDataGridViewPrint(DataGridView grid, PrintDocument document, bool centerOnPage, bool withTitle,
									string title, Font titleFont, Color titleColor, bool withPaging)
		{
			mGrid				= grid;
			mDocument			= document;
			mCenterOnPage		= centerOnPage;
			mWithTitle			= withTitle;
			mTitle				= title;
			mTitleFont			= titleFont;
			mTitleColor			= titleColor;
			mWithPaging			= withPaging;

			// Each print job (also the print button of a preview) starts again at the first row.
			mDocument.BeginPrint	+= delegate { this.PageNumber = 0; };
		}

		/// <summary>
		/// Number of pages drawn in this job; setting it to 0 starts again at the first row and column.
		/// </summary>
		public int PageNumber
		{
			get { return mPageNumber; }
			set
			{
				mPageNumber		= value;
				if(value == 0)
					mFirstRow	= mFirstColumn = 0;
			}
		}

		/// <summary>
		/// Smallest width of a printed column, in page units.
		/// </summary>
		public int MinimumColumnWidth
		{
			get { return mMinimumColumnWidth; }
			set { mMinimumColumnWidth = value; }
		}

		/// <summary>
		/// Draws the next page of the table into the visible clip bounds of g: the headers, then
		/// as many rows as fit, down to the last row holding a value, of as many columns as fit; the
		/// columns past the page's width go on further pages. Returns true while rows or columns remain.
		/// </summary>
		public bool DrawDataGridView(Graphics g)
		{
			RectangleF area					= g.VisibleClipBounds;
			mMonoPrinter					= area.Width <= 0 || area.Height <= 0;
			if(mMonoPrinter)
			{
				// Mono gives printer graphics no clip bounds: then the page, below the origin the
				// caller translated to.
				Rectangle page				= mDocument.DefaultPageSettings.Bounds;
				float offsetX				= g.Transform.OffsetX;
				float offsetY				= g.Transform.OffsetY;
				area						= RectangleF.FromLTRB(page.Left - offsetX, 0, page.Right - offsetX, page.Bottom - offsetY);
			}

			List<DataGridViewColumn> columns	= new List<DataGridViewColumn>();
			foreach(DataGridViewColumn column in mGrid.Columns)
			{
				if(column.Visible)
					columns.Add(column);
			}
			columns.Sort(delegate(DataGridViewColumn a, DataGridViewColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });

			int lastRow						= LastRowWithValue(columns);
			Font font						= mGrid.Font;

			// Column widths fit the header and every printed value, so all pages line up.
			float[] widths					= new float[columns.Count];
			int headerLines					= 1;
			for(int i = 0; i < columns.Count; i++)
			{
				widths[i]					= Math.Max(mMinimumColumnWidth, g.MeasureString(columns[i].HeaderText, font).Width + 2 * CellPadding);
				headerLines					= Math.Max(headerLines, columns[i].HeaderText.Split('\n').Length);

				for(int j = 0; j <= lastRow; j++)
				{
					string text				= CellText(mGrid.Rows[j].Cells[columns[i].Index]);
					if(text.Length > 0)
						widths[i]			= Math.Max(widths[i], g.MeasureString(text, font).Width + 2 * CellPadding);
				}
			}
			float rowHeight					= font.GetHeight(g) + 2 * CellPadding;
			float headerHeight				= headerLines * font.GetHeight(g) + 2 * CellPadding;

			// This page's columns: from mFirstColumn as many as fit, at least one.
			int endColumn					= mFirstColumn;
			float tableWidth				= 0;
			while(endColumn < columns.Count && (tableWidth + widths[endColumn] <= area.Width || endColumn == mFirstColumn))
				tableWidth					+= widths[endColumn++];

			float left						= area.Left;
			if(mCenterOnPage && tableWidth < area.Width)
				left						+= (area.Width - tableWidth) / 2;
			float y							= area.Top;

			// Headers
			float x							= left;
			for(int i = mFirstColumn; i < endColumn; i++)
			{
				RectangleF cell				= new RectangleF(x, y, widths[i], headerHeight);
				g.FillRectangle(Brushes.LightGray, cell);
				g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
				DrawText(g, columns[i].HeaderText, font, cell, StringAlignment.Center);
				x							+= widths[i];
			}
			y								+= headerHeight;

			// Rows; at least one per page, so a page too small for a row cannot print forever.
			int row							= mFirstRow;
			for( ; row <= lastRow && (y + rowHeight <= area.Bottom || row == mFirstRow); row++)
			{
				if(!mGrid.Rows[row].Visible)
					continue;

				x							= left;
				for(int i = mFirstColumn; i < endColumn; i++)
				{
					DataGridViewCell gridCell	= mGrid.Rows[row].Cells[columns[i].Index];
					RectangleF cell			= new RectangleF(x, y, widths[i], rowHeight);
					g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
					DrawText(g, CellText(gridCell), font, cell, HorizontalAlignment(gridCell.InheritedStyle.Alignment));
					x						+= widths[i];
				}
				y							+= rowHeight;
			}

			mPageNumber++;
			mFirstColumn					= endColumn < columns.Count ? endColumn : 0;
			if(mFirstColumn == 0)
				mFirstRow					= row;

			return mFirstColumn > 0 || row <= lastRow;
		}

		/// <summary>
		/// Index of the last row (not the new-row placeholder) with a value in one of columns, or -1.
		/// </summary>
		private int LastRowWithValue(List<DataGridViewColumn> columns)
		{
			for(int j = mGrid.Rows.Count - 1; j >= 0; j--)
			{
				if(mGrid.Rows[j].IsNewRow)
					continue;

				for(int i = 0; i < columns.Count; i++)
				{
					object value			= mGrid.Rows[j].Cells[columns[i].Index].Value;
					if(value != null && value != DBNull.Value && value.ToString().Length > 0)
						return j;
				}
			}
			return -1;
		}

		/// <summary>
		/// Draws text in cell, each line aligned on its own and the lines centred vertically. Each
		/// line is drawn at the origin of a translated transform: on printer graphics libgdiplus
		/// (Mono) moves text drawn elsewhere or in a layout rectangle, and draws it 100/72 too big,
		/// so there it is scaled back.
		/// </summary>
		private void DrawText(Graphics g, string text, Font font, RectangleF cell, StringAlignment alignment)
		{
			string[] lines					= text.Split('\n');
			float lineHeight				= font.GetHeight(g);
			float y							= cell.Top + (cell.Height - lines.Length * lineHeight) / 2;

			foreach(string line in lines)
			{
				float width					= g.MeasureString(line, font).Width;
				float x						= cell.Left + CellPadding;
				if(alignment == StringAlignment.Center)
					x						= cell.Left + (cell.Width - width) / 2;
				else if(alignment == StringAlignment.Far)
					x						= cell.Right - CellPadding - width;

				GraphicsState state			= g.Save();
				g.TranslateTransform(x, y);
				if(mMonoPrinter)
					g.ScaleTransform(0.72f, 0.72f);
				g.DrawString(line, font, Brushes.Black, 0, 0);
				g.Restore(state);
				y							+= lineHeight;
			}
		}

		private static string CellText(DataGridViewCell cell)
		{
			if(cell.Value == null)
				return "";
			return Convert.ToString(cell.FormattedValue);
		}

		private static StringAlignment HorizontalAlignment(DataGridViewContentAlignment alignment)
		{
			switch(alignment)
			{
				case DataGridViewContentAlignment.TopCenter:
				case DataGridViewContentAlignment.MiddleCenter:
				case DataGridViewContentAlignment.BottomCenter:
					return StringAlignment.Center;
				case DataGridViewContentAlignment.TopRight:
				case DataGridViewContentAlignment.MiddleRight:
				case DataGridViewContentAlignment.BottomRight:
					return StringAlignment.Far;
				default:
					return StringAlignment.Near;
			}
		}
	}

	/// <summary>
	/// The unprintable margins of the printer of a page being printed.
	/// </summary>
	public class PrinterBounds
	{
		private float				mHardMarginLeft;
		private float				mHardMarginTop;

		public PrinterBounds(PrintPageEventArgs e)
		{
			mHardMarginLeft		= e.PageSettings.HardMarginX;
			mHardMarginTop		= e.PageSettings.HardMarginY;
		}

		/// <summary>
		/// Left hard margin, in hundredths of an inch.
		/// </summary>
		public float HardMarginLeft
		{
			get { return mHardMarginLeft; }
		}

		/// <summary>
		/// Top hard margin, in hundredths of an inch.
		/// </summary>
		public float HardMarginTop
		{
			get { return mHardMarginTop; }
		}
	}
}
