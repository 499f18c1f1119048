/*
 * Declares an empty internal class with an empty constructor.
 */
using UnityEngine;

internal class GameLayoutData
{
    public GameLayoutData()
    {

    }
}
