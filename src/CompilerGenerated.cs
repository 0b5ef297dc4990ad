// The dialog selection callback: n > 0 means the player accepted.
public static class CompilerGenerated
{
	public delegate void DialogSelectCB(int n, object param);
}
