// Stand-in for the MatFileIO library (not available): adds a double matrix to an existing Level 5 MAT-file.
using System;
using System.IO;

namespace MatFileIO
{
	/// <summary>
	/// Appends matrices to the end of an existing MAT-file.
	/// </summary>
	public class MatFileAppender
	{
		private string fileName;

		public MatFileAppender(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>
		/// Adds one matrix; data holds the values in column order (data[i + j*rows]).
		/// </summary>
		public void AppendVar(string name, double[] data, int rows, int cols)
		{
			using (BinaryWriter w = new BinaryWriter(new FileStream(fileName, FileMode.Append)))
			{
				MatFileWriter.WriteMatrix(w, name, data, rows, cols);
			}
		}
	}
}
