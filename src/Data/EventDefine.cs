/*
 * Declares an empty class in the data namespace with no fields or methods.
 */
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    public class EventDefine
    {
    }
}
