/*
 * Smart highlighting: ICanSmartHighlight holds a settable mode that selects none, a column, or the
 * full row.
 */
namespace UlsGump
{
	public interface ICanSmartHighlight
	{
		SmartHighlightMethod SmartHighlightMethod { get; set;}
	}
	
    public enum SmartHighlightMethod
    {
        None,
        Column,
        FullRow
    }
}
