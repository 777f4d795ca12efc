/// <summary>
/// The kind of a saved world; the numbers match the voxel kit's own mode numbers, so a WorldMode is
/// cast to the kit's Blocksters.Terrain.chunk.WorldMode (Standard is its CoOp, Freedom its
/// SinglePlayer).
/// </summary>
public enum WorldMode
{
	Standard = 0,
	Freedom = 1,
	Hardcore = 2,
	Tutorial = 3,
}
