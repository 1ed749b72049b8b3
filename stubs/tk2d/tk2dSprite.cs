// Stands in for 2D Toolkit's tk2dSprite: a plain sprite centred on its object.
public class tk2dSprite : tk2dBaseSprite
{
}
