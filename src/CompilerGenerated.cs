// The dialog selection callback: n > 0 means the player accepted.
public static class CompilerGenerated
{
	public delegate void adz(int n, object param);
}
