/*
 * Extends Type with a check that a type equals or derives from a given base.
 */
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        #region Reflection

        public static bool IsSameOrSubclassOf(this Type t, Type tBase)
        {
            return t.IsSubclassOf(tBase) || t == tBase;
        }

        #endregion
    }
}
