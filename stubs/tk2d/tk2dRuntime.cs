// Stands in for 2D Toolkit's tk2dRuntime.TileMap namespace, which the game imports but does not use.
namespace tk2dRuntime.TileMap
{
}
