namespace FontAwesome
{
    /// <summary>Glyphs of the Font Awesome icon font, as the pages name them.</summary>
    public static class IconFont
    {
        public const string AngleRight = "\uf105";
    }
}
