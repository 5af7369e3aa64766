namespace GallaRel
{
    /// <summary>The fields of a Facebook feed post.</summary>
    public class PostDescriptor
    {
        public string Link { get; set; }
        public string LinkName { get; set; }
        public string LinkCaption { get; set; }
        public string LinkDescription { get; set; }
        public string Picture { get; set; }
    }
}
