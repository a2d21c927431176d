/// <summary>
/// CHUNK_SIZE is 16; screen 640 by 360 divided by SCREEN_PPU 16 gives 40 by 22.5.
/// </summary>
public static class Constants
{
	public const int CHUNK_SIZE = 16;

	public const int SCREEN_W = 640;

	public const int SCREEN_H = 360;

	public const int SCREEN_PPU = 16;

}
