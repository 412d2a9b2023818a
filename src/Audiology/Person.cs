using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// Represents a person used in Clinical Session
    /// </summary>
    [DebuggerDisplay("Name: {Name.FullName} ID:{PersonId}")]
    public struct Person : IEquatable<Person>
    {
        /// <summary>
        /// Gets the Person's Name
        /// </summary>
        public Name Name { get; }

        /// <summary>
        /// Gets the Person's Id, should be Unique across Patients
        /// </summary>
        public int PersonId { get; }

        /// <summary>
        /// Initializes a new instance of the Audiology.Person class.
        /// </summary>
        /// <param name="name">The person's Name</param>
        /// <param name="personId">The person ID</param>
        public Person(Name name, int personId)
        {
            // Name and id are stored as given; uniqueness of PersonId is not checked here.
            this.Name = name;
            this.PersonId = personId;
        }

        public bool Equals(Person other)
        {
            // Both the name and the id must match.
            return Name.Equals(other.Name) && PersonId == other.PersonId;
        }

        public override int GetHashCode()
        {
            var hashCode = 1994328691;
            hashCode = hashCode * -1521134295 + EqualityComparer<Name>.Default.GetHashCode(this.Name);
            hashCode = hashCode * -1521134295 + PersonId.GetHashCode();
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return Equals((Person)obj);
        }

        public static bool operator ==(Person firstPerson, Person lastPerson)
        {
            return firstPerson.Equals(lastPerson);
        }

        public static bool operator !=(Person firstPerson, Person lastPerson)
        {
            return !(firstPerson == lastPerson);
        }
    }
}
