using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// Represents a Unique Name
    /// </summary>
    [DebuggerDisplay("{FullName}")]
    public struct Name : IEquatable<Name>
    {
        /// <summary>
        /// Holds the only name when created with FromSingleName, and the last name otherwise.
        /// </summary>
        private readonly string firstName;
        private readonly string lastOrOnlyName;

        /// <summary>
        /// Gets the First Name. Empty if instance is created with 
        /// <see cref="FromSingleName"/>
        /// </summary>
        public string FirstName
        {
            get
            {
                // Never returns null; a missing first name becomes an empty string.
                return string.IsNullOrEmpty(this.firstName) ? string.Empty : this.firstName;
            }
        }
        
        /// <summary>
        /// Gets the Last Name
        /// </summary>
        public string LastName
        {
            get
            {
                // Never returns null; a missing last-or-only name becomes an empty string.
                return string.IsNullOrEmpty(this.lastOrOnlyName) ? string.Empty : this.lastOrOnlyName;
            }
        }
        
        /// <summary>
        /// Gets the Full Name
        /// </summary>
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(this.firstName) && string.IsNullOrEmpty(this.lastOrOnlyName))
                    return string.Empty;
                else if (string.IsNullOrEmpty(this.lastOrOnlyName))
                    return this.firstName;
                else if (string.IsNullOrEmpty(this.firstName))
                    return this.lastOrOnlyName;
                else
                    return this.firstName + " " + this.lastOrOnlyName;
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the Audiology.Name class.
        /// </summary>
        /// <param name="firstName">First Name</param>
        /// <param name="lastName">Last Name</param>
        /// <param name="fullName">Full Name</param>
        [JsonConstructor]
        private Name(string firstName, string lastName, string fullName)
        {
            this.firstName = firstName;
            // When no last name is given the full name takes its place, which is how
            // FromSingleName stores its value.
            this.lastOrOnlyName = string.IsNullOrEmpty(lastName) ? fullName : lastName;
        }

        /// <summary>
        /// Initializes a new instance of the Audiology.Name class.
        /// </summary>
        /// <param name="singleName">A Name that cannot be parsed for first and last name</param>
        public static Name FromSingleName(string singleName)
            => new Name(null, null, singleName);

        /// <summary>
        /// Initializes a new instance of the Audiology.Name class.
        /// </summary>
        /// <param name="firstName">First or Given Name</param>
        /// <param name="lastName">Last/Surename</param>
        public static Name FromTwoPartName(string firstName, string lastName)
            => new Name(firstName, lastName, null);

        public bool Equals(Name other)
        {
            return FirstName == other.FirstName && LastName == other.LastName;
        }
      
        public override int GetHashCode()
        {
            var hashCode = 1938039292;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.FirstName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.LastName);
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            if (obj is Name)
            {
                return Equals((Name)obj);
            }
            else
            {
                return false;
            }
        }

        public static bool operator ==(Name first, Name second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(Name first, Name second)
        {
            return !(first == second);
        }}
}
