namespace Lorvator.ActionPoint.Forms
{
		/**
		 * Utility Class
		 * Used to store information about the individual chart images in the Chart Layouts Tab
		 * (PresentationSetupForm and PresentationSetup2)
		 */
		internal class ChartInfo
		{
			/// <summary>
			/// smallPicID is the key saved in ChartSettings.SmallPicID and matched when the
			/// carousel selection is restored.
			/// </summary>
			public string smallPicID;
			public string smallPicFilename;
			public int layoutID;
			public string layoutFile;

			public ChartInfo(string smallPicID, string smallPicFilename, int layoutID, string layoutFile)
			{
				this.smallPicID = smallPicID;
				this.smallPicFilename = smallPicFilename;
				this.layoutID = layoutID;
				this.layoutFile = layoutFile;
			}

			/// <summary>
			/// Takes the four values as one text, "smallPicID,smallPicFilename,layoutID,htmlFile".
			/// </summary>
			public ChartInfo(string info) : this(info.Split(',')) { }

			private ChartInfo(string[] parts) : this(parts[0], parts[1], int.Parse(parts[2]), parts[3]) { }
		}
}
