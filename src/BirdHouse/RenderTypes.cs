/*
 * Defines four rendering styles valued one to four; zero matches none.
 */
namespace BirdHouse
{
	public enum RenderTypes
	{
		Wireframe=1,
		Hiddenline=2,
		Flathide=3,
		Fullhide=4
	}
	
}
