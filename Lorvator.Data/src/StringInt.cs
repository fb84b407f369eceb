/*
 * Mutable value type pairing a string key with an integer value.
 */
namespace Lorvator.Data
{
	public struct StringInt
	{
		public string Key;
		public int Value;
	}
}
