/*
 * Holds one configuration as parallel jagged arrays indexed [instrument][setting], plus the window
 * location and size, in a form the runtime can serialize. The arrays must be sized in order: call
 * setNbInstrument first, then setNbSetting for each instrument, and only then use the per-cell
 * getters and setters. Until that is done, an inner row is null and any cell access throws. Equals
 * walks the same structure cell by cell and also compares the window geometry.
 */
using System;
using System.Drawing;

using RaltaLia;

namespace RaltaLia.Instruments.PelneTra
{
	/// <summary>
	/// The attribute lets the runtime serializer write every field, including the private window
	/// fields below.
	/// </summary>
	[Serializable]
	public class PelneTraSerializable : IEmsSerializable
	{
		public int nbInstrument; //numberof instruments to manage
		public int[] nbSetting; //each instrument can control various settings
		public string[][] instrument; //SN of instrument
		public string[][] item; //current input of the given setting of the instrument 
		public string[][] mode; //current mode of the given setting of the instrument
		public string[][] unit; //unit of measured value
		public string[][] description; //description (label) of the input
		public string[][] input; //corresponding voltmeter input (v1, v2 ...)
		public int[][] colNumber; //corresponding colum number in datatable control
		public bool[][] enabled; //indicates if this setting is valid
		/// <summary>
		/// Stays at Point.Empty, (0,0), until a value is assigned.
		/// </summary>
		private Point windowLocation;
		/// <summary>
		/// Default size used when no saved size has been assigned.
		/// </summary>
		private Size windowSize=new Size(805, 619);

		public PelneTraSerializable()
		{
		}

		/// <summary>
		/// This overload takes the concrete type and does not override Object.Equals, so it only
		/// runs when called directly with a PelneTraSerializable. A null compare throws at the
		/// first getter call.
		/// </summary>
		public bool Equals(PelneTraSerializable compare)
		{
			// Different number of instrument =  not equal
			if(this.getNbInstrument() != compare.getNbInstrument())
				return false;
			// Checks each instrument
			for(int i=0; i < this.getNbInstrument(); i++) 
			{
				// Comparing the counts before the inner loop guarantees that compare's row i is at
				// least as long as this one, so the cell getters stay in range.
				if(this.getNbSetting(i) != compare.getNbSetting(i))
					return false;
				// Checks each settings of the instrument
				for(int j=0; j < this.getNbSetting(i); j++)
				{
					// The string inequality operator compares contents rather than references, so
					// two equal strings loaded separately still match.
					if(this.getInstrument(i,j) != compare.getInstrument(i,j)) return false;
					if(this.getItem(i,j) != compare.getItem(i,j)) return false;
					if(this.getMode(i,j) != compare.getMode(i,j)) return false;
					if(this.getUnit(i,j) != compare.getUnit(i,j)) return false;
					if(this.getDescription(i,j) != compare.getDescription(i,j)) return false;
					if(this.getColNumber(i,j) != compare.getColNumber(i,j)) return false;
					if(this.getEnabled(i,j) != compare.getEnabled(i,j)) return false;
					if(this.getInput(i,j) != compare.getInput(i,j)) return false;
				}
			}
			// Look if location or size are different
			if(this.WindowLocation != compare.WindowLocation || this.WindowSize != compare.WindowSize)
				return false;

			// Reached only when the counts, every cell and the window geometry all match.
			return true;
		}

		public int getNbInstrument()
		{
			return nbInstrument;
		}

		/// <summary>
		/// Reallocates every outer array, which discards all existing data. For example,
		/// setNbInstrument(2) gives nbSetting {0,0} and instrument {null,null}, with each row null
		/// until setNbSetting fills it.
		/// </summary>
		public void setNbInstrument(int value)
		{
			nbInstrument=value;
			nbSetting = new int[value];
			instrument= new string[value][];
			item = new string[value][];
			mode = new string[value][];
			unit = new string[value][];
			description = new string[value][];
			colNumber = new int[value][];
			enabled = new bool[value][];
			input = new string[value][];
		}

		public int getNbSetting(int i)
		{
			return nbSetting[i];
		}

		/// <summary>
		/// Replaces instrument i's rows with fresh arrays. For example, setNbSetting(1,3) gives
		/// three null strings per string field, colNumber {0,0,0} and enabled {false,false,false}.
		/// </summary>
		public void setNbSetting(int i, int value)
		{
			nbSetting[i]=value;
			instrument[i]= new string[value];
			item[i] = new string[value];
			mode[i] = new string[value];
			unit[i] = new string[value];
			description[i] = new string[value];
			colNumber[i] = new int[value];
			enabled[i] = new bool[value];
			input[i] = new string[value];
		}

		public string getInstrument(int i, int j)
		{
			// Throws IndexOutOfRangeException for an index outside the sized arrays, and
			// NullReferenceException if row i was never sized.
			return instrument[i][j];
		}
	
		public void setInstrument(int i, int j, string value)
		{
			instrument[i][j] = value;		
		}

		public string getItem(int i, int j)
		{
			return item[i][j];
		}

		public void setItem(int i, int j, string value)
		{
			item[i][j] = value;		
		}

		public string getMode(int i, int j)
		{
			return mode[i][j];
		}

		public void setMode(int i, int j, string value)
		{
			mode[i][j] = value;		
		}

		public string getUnit(int i, int j)
		{
			return unit[i][j];
		}

		public void setUnit(int i, int j, string value)
		{
			unit[i][j] = value;		
		}
		
		public string getDescription(int i, int j)
		{
			return description[i][j];
		}

		public void setDescription(int i, int j, string value)
		{
			description[i][j] = value;		
		}

		public int getColNumber(int i, int j)
		{
			return colNumber[i][j];
		}

		public void setColNumber(int i, int j, int value)
		{
			colNumber[i][j] = value;		
		}

		public bool getEnabled(int i, int j)
		{
			return enabled[i][j];
		}

		public void setEnabled(int i, int j, bool value)
		{
			enabled[i][j] = value;		
		}

		public string getInput(int i, int j)
		{
			return input[i][j];
		}

		public void setInput(int i, int j, string value)
		{
			input[i][j] = value;		
		}
		
		public Point WindowLocation
		{
			get
			{
				return windowLocation;
			}
			set
			{
				windowLocation = value;
			}
		}

		public Size WindowSize
		{
			get
			{
				return windowSize;
			}
			set
			{
				windowSize = value;
			}
		}
	}
}
