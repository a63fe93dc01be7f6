// Boo.Lang stand-in (Boo.Lang is not served by NuGet): the one runtime helper that src/ calls.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Boo's + on a string and any value: the two joined as text.
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}
