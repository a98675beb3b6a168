/*
 * Exception subclass that declares no members of its own beyond its base.
 */
using System;
using CyUSB;

namespace Brideno
{
    public class UsbExchangeException : Exception
    {
    }
}
