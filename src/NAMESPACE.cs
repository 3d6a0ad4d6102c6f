/*
 * Declares an empty public class with no members in this namespace.
 */
namespace RaltaLia.Instruments.PelneTra
{
    public class NAMESPACE
    {
    }

}
