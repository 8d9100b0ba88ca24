/*
 * Holds the sign-in reply that AuthenticationService deserializes from JSON and then checks; it
 * reads IsAuthenticated, Id, OrganisationId and CustomeSessionId from it.
 */
using System;

namespace GMSMobile.Models
{
    public class AuthenticatedUserModel
    {
        public bool IsAuthenticated { get; set; }
        public string AuthenticationStatus { get; set; }
        /// <summary>
        /// Nullable, so a missing Id is stored by AuthenticationService as an empty string, since
        /// ToString on an empty Nullable&lt;long&gt; returns "".
        /// </summary>
        public Nullable<long> Id { get; set; }
        public string Firstname { get; set; }
        public string LastName { get; set; }
        public string Country { get; set; }
        public string EmailAddress { get; set; }
        public string Username { get; set; }
        public string CustomeSessionId { get; set; }
        public Nullable<DateTime> MembershipEndDate { get; set; }
        /// <summary>
        /// Not nullable, so a reply without this field deserializes to 0.
        /// </summary>
        public long OrganisationId { get; set; }
    }
}
