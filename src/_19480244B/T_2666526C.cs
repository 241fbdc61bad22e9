namespace _19480244B
{
	public class T_2666526C
	{
	}
}
