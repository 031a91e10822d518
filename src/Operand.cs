/*
 * Two-value choice between logical And and Or.
 */
namespace UlsGump
{
	public enum Operand
	{
		And,
		Or,
	}
}
