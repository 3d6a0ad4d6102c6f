// Stand-in for the RaltaLia framework (the maker's shared library, not available): namespaces that
// the program imports but of which it uses no type.
namespace RaltaLia.Acq
{
	/// <summary>
	/// Declares no members; it only places a type in this namespace.
	/// </summary>
	public class NAMESPACE
	{
	}
}

namespace RaltaLia.Windows.IO
{
	/// <summary>
	/// Declares no members; it only places a type in this namespace.
	/// </summary>
	public class NAMESPACE
	{
	}
}

namespace RaltaLia.Windows.Forms.PagePanels
{
	/// <summary>
	/// Declares no members; it only places a type in this namespace.
	/// </summary>
	public class NAMESPACE
	{
	}
}
