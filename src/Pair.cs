/*
 * Holds two values of any two types together in one small struct.
 */
namespace UlsGump
{
	internal struct Pair<T1, T2>
	{
		/// <summary>
		/// The fields stay writable, and each copy of the struct changes independently.
		/// </summary>
		internal T1 left;
		internal T2 right;
		internal Pair(T1 left, T2 right)
		{
			this.left = left;
			this.right = right;
		}
	}
}
