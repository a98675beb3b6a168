/*
 * Empty attribute class with no members, carrying no data itself.
 */
using System;

namespace Brideno
{
    public class PartOfWellInfoAttribute : Attribute
    {

    }
}
