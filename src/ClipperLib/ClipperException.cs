/*
 * Exception type the ClipperLib namespace uses to report errors by message.
 */
namespace ClipperLib
{
	internal class ClipperException : System.Exception
	{
		public ClipperException(string description) : base(description) {}
	}
}
