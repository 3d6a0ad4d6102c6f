// Stand-in for the MatFileIO library (not available): writes a Level 5 MAT-file holding one double matrix.
using System;
using System.IO;
using System.Text;

namespace MatFileIO
{
	/// <summary>
	/// Creates (or overwrites) a Level 5 MAT-file.
	/// </summary>
	public class MatFileWriter
	{
		private const int miINT8 = 1;
		private const int miINT32 = 5;
		private const int miUINT32 = 6;
		private const int miDOUBLE = 9;
		private const int miMATRIX = 14;
		private const int mxDOUBLE_CLASS = 6;

		private string fileName;
		private string headerText;

		/// <summary>
		/// headerText fills the 116-byte descriptive text of the file header.
		/// </summary>
		public MatFileWriter(string fileName, string headerText)
		{
			this.fileName = fileName;
			this.headerText = headerText;
		}

		/// <summary>
		/// Writes the header and the matrix; data holds the values in column order (data[i + j*rows]).
		/// </summary>
		public void WriteVar(string name, double[] data, int rows, int cols)
		{
			using (BinaryWriter w = new BinaryWriter(File.Create(fileName)))
			{
				// Header: text padded with spaces, subsystem offset, version 0x0100, endian "IM"
				string text = (headerText ?? "").PadRight(116);
				w.Write(Encoding.ASCII.GetBytes(text.Substring(0, 116)));
				w.Write(new byte[8]);
				w.Write((short)0x0100);
				w.Write(Encoding.ASCII.GetBytes("IM"));
				WriteMatrix(w, name, data, rows, cols);
			}
		}

		/// <summary>
		/// Writes one miMATRIX element (mxDOUBLE_CLASS, real) at the writer's position.
		/// </summary>
		internal static void WriteMatrix(BinaryWriter w, string name, double[] data, int rows, int cols)
		{
			byte[] nameBytes = Encoding.ASCII.GetBytes(name);
			int namePadded = (nameBytes.Length + 7) / 8 * 8;
			int count = rows * cols;

			w.Write(miMATRIX);
			w.Write(16 + 16 + 8 + namePadded + 8 + 8 * count);
			// Array flags
			w.Write(miUINT32);
			w.Write(8);
			w.Write(mxDOUBLE_CLASS);
			w.Write(0);
			// Dimensions
			w.Write(miINT32);
			w.Write(8);
			w.Write(rows);
			w.Write(cols);
			// Array name
			w.Write(miINT8);
			w.Write(nameBytes.Length);
			w.Write(nameBytes);
			w.Write(new byte[namePadded - nameBytes.Length]);
			// Real part
			w.Write(miDOUBLE);
			w.Write(8 * count);
			for (int i = 0; i < count; i++)
				w.Write(data[i]);
		}
	}
}
