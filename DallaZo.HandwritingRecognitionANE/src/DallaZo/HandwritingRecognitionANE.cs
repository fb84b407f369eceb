/*
 * Wraps a HandWriting object: checking for a recognizer records the Windows Ink type and passes
 * the culture to that object, and a helper turns nested point lists into one array per stroke.
 */
namespace DallaZo
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.InteropServices;

    public class HandwritingRecognitionANE : System.IDisposable
    {
        HandWriting handWriting; 

        private RecognizerType recognizerType;

        public HandwritingRecognitionANE()
        {
            handWriting = new HandWriting();
        }

        private void ez() { }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DoesRecognizerExist(CultureInfo lang)
        {
            // The type is recorded on every call, before the check and whatever its result.
            recognizerType = RecognizerType.WindowsInk;
            return handWriting.DoesRecognizerExist(lang);
        }

        public List<Point[]> ConvertListOfListOfPointsToListOfArrayOfPoints(List<List<Point>> points)
        {
            // Capacity is preset to the stroke count, and each inner list becomes its own array,
            // so an empty input gives an empty list.
            List<Point[]> ar = new List<Point[]>(points.Count);
            for (int i = 0; i < points.Count; ++i)
            {
                ar.Add(points[i].ToArray());
            }
            return ar;
        }

        #region IDisposable Members

        /// <summary>
        /// This body is empty, so disposing frees nothing here; derived classes can override it.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]  bool isDisposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Prevent finalize method from running.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}

/// <summary>
/// Pairs a recognizer wrapper with a stroke id.
/// </summary>
internal class ConverterCallbackInfo
{
    public DallaZo.HandwritingRecognitionANE handwritingRecognitionANE;
    public int strokesID;
}
