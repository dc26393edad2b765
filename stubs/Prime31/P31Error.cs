// Stand-in for the Prime31 namespace and its P31Error (code, domain, message), the error type that
// FacebookPopup's sign-in handlers take. Nothing raises it: the sign-in plugin is not rebuilt.
namespace Prime31
{
	public class P31Error
	{
		public int code;
		public string domain;
		public string message;
	}
}
