// Stand-in for Google Mobile Ads' AdSize, the one member the game reads: MediumRectangle's Width and Height (300x250,
// AdRectanglePopup). That file names it with no using of the SDK's namespace, so here it is in the global namespace.
public sealed class AdSize
{
	public static readonly AdSize MediumRectangle = new AdSize(300, 250);
	public int Width { get; }
	public int Height { get; }
	AdSize(int width, int height) { Width = width; Height = height; }
}
