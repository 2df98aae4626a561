namespace FontAwesome
{
    /// <summary>Glyphs of the FontAwesome font by icon name.</summary>
    public static class FontAwesomeIcons
    {
        public const string Search = "\uf002";
    }
}
