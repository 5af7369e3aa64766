/*
 * Extends the Parse user with three profile strings kept in its field dictionary under their own
 * names, so they go with the user when it is saved. Friends and ProfilePicture are plain
 * properties held only in memory.
 */
using System.Collections.Generic;
using Parse;
using UnityEngine;

namespace GallaRel
{
    /// <summary>The Parse user with the Facebook profile; only the names and id are saved.</summary>
    public class GameServicesUser : ParseUser
    {
        public string FacebookID
        {
            get { return (string)this["FacebookID"]; }
            set { this["FacebookID"] = value; }
        }

        public string FirstName
        {
            get { return (string)this["FirstName"]; }
            set { this["FirstName"] = value; }
        }

        public string LastName
        {
            get { return (string)this["LastName"]; }
            set { this["LastName"] = value; }
        }

        public List<Friend> Friends { get; set; }
        public Texture ProfilePicture { get; set; }
    }
}
