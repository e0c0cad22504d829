/*
 * Common base for the app's models, inheriting change notification from ObservableObject.
 */
using MvvmHelpers;
using System;
using System.Collections.Generic;

namespace Talnodex.Epsilon.Models
{
    public class BaseDataObject : ObservableObject
    {
        /// <summary>
        /// Each instance gets a new GUID string Id, creation and update times in UTC from separate
        /// clock reads, and an empty AdditionalObjects dictionary, so none of these starts null.
        /// </summary>
        public BaseDataObject()
        {
            Id = Guid.NewGuid().ToString();
            CreatedAt = DateTime.UtcNow;
            UpdatedAt = DateTime.UtcNow;
            AdditionalObjects = new Dictionary<string, object>();
        }

        public string Id { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }

        public Dictionary<string, object> AdditionalObjects { get; set; }
    }
}
