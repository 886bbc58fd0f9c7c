/*
 * Concrete AErrList built only through its parameterless constructor.
 */
namespace Sys {
public class cErrList : AErrList
{
	public cErrList() {}
}

}
