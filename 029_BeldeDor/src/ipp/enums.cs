/*
 * Enumerations of option codes for a native signal and image processing layer: booleans,
 * comparison operators, algorithm hints, polyphase fractions, mask sizes, rounding modes, IIR
 * filter types, zero-crossing variants and window types. Members take declaration-order values
 * starting at 0, except IppiMaskSize, whose values are set explicitly and are not consecutive.
 * Inserting or reordering members in the other enums shifts their numeric values.
 */
namespace ipp
{
    internal enum IppBool
    {
        ippFalse,
        ippTrue
    }

    internal enum IppCmpOp
    {
        ippCmpLess,
        ippCmpLessEq,
        ippCmpEq,
        ippCmpGreaterEq,
        ippCmpGreater
    }

    internal enum IppHintAlgorithm
    {
        ippAlgHintNone,
        ippAlgHintFast,
        ippAlgHintAccurate
    }

    internal enum IppiFraction
    {
        ippPolyphase_1_2,
        ippPolyphase_3_5,
        ippPolyphase_2_3,
        ippPolyphase_7_10,
        ippPolyphase_3_4
    }

    internal enum IppiMaskSize
    {
        ippMskSize1x3 = 13,
        ippMskSize1x5 = 15,
        ippMskSize3x1 = 0x1f,
        ippMskSize3x3 = 0x21,
        ippMskSize5x1 = 0x33,
        ippMskSize5x5 = 0x37
    }

    internal enum IppRoundMode
    {
        ippRndZero,
        ippRndNear,
        ippRndFinancial
    }

    internal enum IppsIIRFilterType
    {
        ippButterworth,
        ippChebyshev1
    }

    internal enum IppsZCType
    {
        ippZCR,
        ippZCXor,
        ippZCC
    }

    internal enum IppWinType
    {
        ippWinBartlett,
        ippWinBlackman,
        ippWinHamming,
        ippWinHann,
        ippWinRect
    }
}
