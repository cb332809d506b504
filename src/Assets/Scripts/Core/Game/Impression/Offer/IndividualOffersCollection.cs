using System.Collections;
using System.Collections.Generic;
using Survival.Interface.Game.Offer;
using UnityEngine;
using System.Xml.Serialization;

namespace Survival.Interface.Game.Offer
{
    /// <summary>
    /// Two collections are equal when their Names match. A null on either side is never equal, not
    /// even null against null. A null Name hashes to 0, which keeps the hash consistent with
    /// Equals.
    /// </summary>
    public class IndividualOffersCollectionComparer : IEqualityComparer<IndividualOffersCollection>
    {
        public IndividualOffersCollectionComparer()
        {

        }
        #region IEqualityComparer<IndividualOffersCollection> Members
        public bool Equals(IndividualOffersCollection x, IndividualOffersCollection y)
        {
            //Check whether either of the compared objects is null.
            if (x == null || y == null)
            {
                return false;
            }

            //Check whether the IndividualOffersCollection' properties are equal.
            if (x.Name == y.Name)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int GetHashCode(IndividualOffersCollection coll)
        {
            //Check whether the object is null
            if (object.ReferenceEquals(coll, null)) return 0;
            //Get hash code for the Name field.
            return coll.Name == null ? 0 : coll.Name.GetHashCode();
        }

        #endregion
    }


}
