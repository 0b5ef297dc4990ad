using System;

// The value is kept masked with a key of its own, so a memory search for it finds nothing.
[Serializable]
public class SecureInt
{
	private static Random keys = new Random();

	private int key;
	private int masked;

	public SecureInt(int v)
	{
		key = keys.Next(int.MinValue, int.MaxValue);
		Set(v);
	}

	public int Get()
	{
		return masked ^ key;
	}

	public void Set(int v)
	{
		masked = v ^ key;
	}

	public static implicit operator int(SecureInt s)
	{
		return s.Get();
	}

	public static implicit operator SecureInt(int v)
	{
		return new SecureInt(v);
	}

	public static SecureInt operator ++(SecureInt s)
	{
		return new SecureInt(s.Get() + 1);
	}

	public static SecureInt operator --(SecureInt s)
	{
		return new SecureInt(s.Get() - 1);
	}
}
