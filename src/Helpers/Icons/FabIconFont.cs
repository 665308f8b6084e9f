namespace Visitors.app.Helpers.Icons
{
    /// <summary>
    /// Glyphs of the "Fabric" icon font that the pages show on their buttons.
    /// </summary>
    public static class FabIconFont
    {
        public const string Clear = "\ue894";
        public const string SaveAndClose = "\ue8ae";
        public const string Search = "\ue721";
    }
}
