namespace Push.Decals
{
    /// <summary>
    /// Defines the decal projection target.
    /// </summary>
    public enum DecalMode {MESH_COLLIDER, MESH_FILTER};
}
