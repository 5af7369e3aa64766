namespace GallaRel
{
    /// <summary>The Facebook permissions asked for at sign-in.</summary>
    public class FacebookPermissions
    {
        readonly string[] _permissions;

        public FacebookPermissions(params string[] permissions)
        {
            _permissions = permissions;
        }

        /// <summary>The comma-separated scope that FB.Login takes.</summary>
        public override string ToString()
        {
            return string.Join(",", _permissions);
        }
    }
}
