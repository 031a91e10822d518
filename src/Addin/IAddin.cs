/*
 * Add-in contract: a single Attach call hands the add-in the running Gumplication instance.
 */
namespace UlsGump.Addin
{
	interface IAddin
	{
		void Attach(Gumplication application);
	}
}
