using System;
using System.Runtime.Serialization;
using System.Collections;
using System.IO;
using RaltaLia;


namespace RaltaLia.Instruments.PelneTra
{


    /// <summary>
    /// Data table file: the column info and the values of each column.
    /// </summary>
    [Serializable()]
    public class PelneTraFile:LVFile
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PelneTraFile()
        {						
            nbrCol = 0;
            nbrRow = 100;
        }

        /// <summary>
        /// Rebuilds the table from the names written by GetObjectData. Each column i reads its
        /// fields under "instrument"+i, "item"+i and so on, and each cell under "data"+i+"r"+j.
        /// With 2 columns and 100 rows that is 200 cell entries. Every column gets exactly nbrRow
        /// cells.
        /// </summary>
        public PelneTraFile(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // nbrCol and nbrRow must be read before the arrays are sized and the loops run. A
            // missing name makes GetValue throw.
            nbrCol = (int)info.GetValue("nbrCol", typeof(int));
            nbrRow = (int)info.GetValue("nbrRow", typeof(int));
            colInfo = new LVColumnInfo[nbrCol];
            data = new ArrayList[nbrCol];

            for (int i = 0; i < nbrCol; i++)
            {
                // Column info is built directly rather than through SetColInfo, so no file-changed
                // event is raised during deserialization.
                colInfo[i] = new LVColumnInfo(i);
                colInfo[i].Instrument = (string)info.GetValue("instrument" + i.ToString(), typeof(string));
                colInfo[i].Item = (string)info.GetValue("item" + i.ToString(), typeof(string));
                colInfo[i].Width = (int)info.GetValue("width" + i.ToString(), typeof(int));
                colInfo[i].Unit = (string)info.GetValue("unit" + i.ToString(), typeof(string));
                colInfo[i].Input = (string)info.GetValue("input" + i.ToString(), typeof(string));
                colInfo[i].Label = (string)info.GetValue("label" + i.ToString(), typeof(string));
                colInfo[i].Description = (string)info.GetValue("description" + i.ToString(), typeof(string));
                data[i] = new ArrayList();
                for (int j = 0; j < nbrRow; j++)
                {
                    // Cells are stored as strings. A column saved with fewer than nbrRow cells
                    // cannot be read back, because each index up to nbrRow must exist.
                    data[i].Add((string)info.GetValue("data" + i.ToString() + "r" + j.ToString(), typeof(string)));
                }
            }

        }

        /// <summary>
        /// Writes one entry per column field and one per cell, using the same names the
        /// deserializing constructor reads. Renaming any of them makes saved files unreadable.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("nbrCol", nbrCol);
            info.AddValue("nbrRow", nbrRow);

            for (int i = 0; i < nbrCol; i++)
            {
                info.AddValue("instrument" + i.ToString(), colInfo[i].Instrument);
                info.AddValue("item" + i.ToString(), colInfo[i].Item);
                info.AddValue("width" + i.ToString(), colInfo[i].Width);
                info.AddValue("unit" + i.ToString(), colInfo[i].Unit);
                info.AddValue("input" + i.ToString(), colInfo[i].Input);
                info.AddValue("label" + i.ToString(), colInfo[i].Label);
                info.AddValue("description" + i.ToString(), colInfo[i].Description);
                // Every column must hold at least nbrRow entries here, or the indexer throws. Each
                // cell is cast to string, so non-string values fail the cast.
                for (int j = 0; j < nbrRow; j++)
                {
                    info.AddValue("data" + i.ToString() + "r" + j.ToString(), (string)data[i][j]);
                }

            }

            // The base class adds its own entries after this class's entries.
            base.GetObjectData(info, ctxt);

        }

        #region STATIC METHODS

        /// <summary>
        /// Open an instance of an LVFile from a normal Win32 file in the old data table format.
        /// </summary>
        /// <param name="aFileName">The name of the file</param>
        /// <returns>The data table file, or null if the file has the wrong format.</returns>
        public static LVFile OpenOldFile(string aFileName)
        {
            FileStream	    stream = new FileStream(aFileName, FileMode.Open, FileAccess.Read);
            BinaryReader	reader = new BinaryReader(stream);
            string			typeName = "";
            char			fileChar;
            int				i;
            int				nCol;
            int				nRow;
            uint			colNumber = 0;
            double			yValues = 0;
            PelneTraFile dataTableFile;
            LVColumnInfo    colInfo;
            ArrayList		columnData;

            // Read the type name - 40 characters
            for (i=0;i<40;i++)
            {
                fileChar = reader.ReadChar();
                if (fileChar != 0)
                    typeName = typeName + fileChar;
            }
            reader.ReadUInt32();
            for (i=0;i<40;i++)
                reader.ReadChar();
                
            // The name must match exactly, including the trailing space, or null is returned. Any
            // other format is rejected before any column is read.
            if (typeName != "Data Table File ")
            {
                stream.Close();
                return null;
            }

            dataTableFile = new PelneTraFile();

            // Read number of columns
            nCol = reader.ReadInt32();
            // Setting NbrCol reallocates the colInfo and data arrays. It must happen before any
            // column is stored.
            dataTableFile.NbrCol = nCol;
            // For each columns, read the info and the values.
            for (i=0;i<nCol;i++)
            {
                // The stored column number is used as the array index. A number of nCol or more
                // throws out of range.
                colNumber = reader.ReadUInt32();
                colInfo = new LVColumnInfo((int)colNumber);
                colInfo.Instrument = reader.ReadInt32().ToString();
                colInfo.Item = reader.ReadInt32().ToString();
                colInfo.Width = reader.ReadInt32();
                colInfo.Input = "";
                
                colInfo.Unit = LVMFCStringReader.ReadCString(reader);
                colInfo.Label = LVMFCStringReader.ReadCString(reader);
                colInfo.Description = LVMFCStringReader.ReadCString(reader);

                nRow = reader.ReadInt32();
                columnData = new ArrayList();
                // NbrRow becomes the largest row count across the columns. It stays at least the
                // default of 100.
                if (nRow >= dataTableFile.NbrRow)
                    dataTableFile.NbrRow = nRow;
                for (int j=0;j<nRow;j++)
                {
                    // Each value is preceded by a 32-bit value that is read and discarded. Values
                    // are stored as doubles, not strings.
                    reader.ReadUInt32();
                    yValues = reader.ReadDouble();
                    columnData.Add(yValues);
                }
                
                dataTableFile.SetData((int)colNumber, columnData);
                dataTableFile.SetColInfo((int)colNumber, colInfo);
            }

            // Pads every column to NbrRow. This requires every column slot to have been filled,
            // otherwise data[col] is null and this throws.
            dataTableFile.FillDataForOldFile();
             
            stream.Close();

            return (dataTableFile);

                    
        }
  
        #endregion


        /// <summary>
        /// Get/Set the number of column of the data table.
        /// </summary>
        public int NbrCol
        {
            get{return(nbrCol);}
            // Setting the count discards all existing column info and data.
            set
            {
                nbrCol = value;
                colInfo = new LVColumnInfo[nbrCol];
                data = new ArrayList[nbrCol];
                base.SendFileChanged(this, new FileEventArgs(id, ParamId.ParamFileChanged));
            }
        } //NbrCol

        /// <summary>
        /// Get/Set the number of row of the data table
        /// </summary>
        public int NbrRow
        {
            get{return(nbrRow);}
            set
            {
                nbrRow = value;
                base.SendFileChanged(this, new FileEventArgs(id, ParamId.ParamFileChanged));
            }
        } //NbrRow

        /// <summary>
        /// Set the column info.
        /// </summary>
        /// <param name="index">The index of the column.</param>
        /// <param name="value">The column info.</param>
        public void SetColInfo(int index, LVColumnInfo value)
        {
            colInfo[index] = value;
            base.SendFileChanged(this, new FileEventArgs(id, ParamId.ParamFileChanged));
        }

        /// <summary>
        /// Get the column info.
        /// </summary>
        /// <param name="index">The index of the column.</param>
        /// <returns>The column info.</returns>
        public LVColumnInfo GetColInfo(int index)
        {
            return (colInfo[index]);
        }

        /// <summary>
        /// Set the entire data in a column.
        /// </summary>
        /// <param name="index">The column index.</param>
        /// <param name="value">The values</param>
        public void SetData(int index, ArrayList value)
        {
            data[index] = value;
            base.SendFileChanged(this, new FileEventArgs(id, ParamId.ParamFileChanged));
        }
        

        /// <summary>
        /// Set a value in the data table
        /// </summary>
        /// <param name="col">The column index in the column</param>
        /// <param name="row">The row index.</param>
        /// <param name="value">The value to set.</param>
        public void SetData(int col, int row, string value)
        {
            if (data[col] == null)
                data[col] = new ArrayList();
            while (data[col].Count <= row)
                data[col].Add(null);
            data[col][row] = value;
        }

        /// <summary>
        /// Get the list of values in a column.
        /// </summary>
        /// <param name="index">The index of the column.</param>
        /// <returns>The data list.</returns>
        public ArrayList GetData(int index)
        {
            return (data[index]);
        }

        /// <summary>
        /// For VB6 old data table file, in some case, we can have the case where a
        /// column contains less value than the others. This method fills
        /// the gap with null.
        /// </summary>
        public void FillDataForOldFile()
        {
            int i;
            // Pads each column with nulls up to NbrRow. For example, a 60-value column with NbrRow
            // 100 gets 40 nulls.
            for (int col=0;col<this.NbrCol;col++)
            {
                for (i=NbrRow - data[col].Count;i>0;i--)
                    data[col].Add(null);
            }
        }

        #region Data members
        int nbrCol;
        int nbrRow;
        LVColumnInfo[] colInfo;
        ArrayList[] data;

        #endregion
    }
}
