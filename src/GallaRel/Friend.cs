namespace GallaRel
{
    public class Friend
    {
        public string FacebookID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>Whether the friend has the game.</summary>
        public bool Installed { get; set; }
    }
}
