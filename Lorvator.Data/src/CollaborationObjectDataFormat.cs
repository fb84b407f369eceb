namespace Lorvator.Data
{
	public enum CollaborationObjectDataFormat
		{
		SVG,        // Data is a XML Data conforming to SVG 1.2.
		DATA_URL,   // Data is a URI conforming to RFC2397.
		AMFv3       // Data is an object in Action Message Format 3.
		}
}
