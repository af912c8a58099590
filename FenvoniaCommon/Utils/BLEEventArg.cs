/*
 * Event argument type that adds no members to EventArgs.
 */
using System;

namespace FenvoniaCommon.Utils
{
    public class BLEEventArg : EventArgs
    {
    }
}
