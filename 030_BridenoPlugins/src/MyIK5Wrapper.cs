/*
 * Exposes the IK5Wrapper library class through the IIK5Wrapper interface by forwarding each call
 * unchanged to one private instance created together with this object.
 */
using System;
using IK5Wrapper;
namespace Brideno.Plugins
{
public class MyIK5Wrapper:IIK5Wrapper
{
    IK5Wrapper.IK5Wrapper IK5Wrapper = new IK5Wrapper.IK5Wrapper();

    /// <summary>
    /// Takes P and M inputs in A and R pairs for five groups named 025, 050, 075, 125 and 200, and
    /// returns one MS and one OMM value per group and pair as nullable floats; arguments are passed
    /// positionally, so their order must match the library method's.
    /// </summary>
    public void Calculate(double ZI_025_A_P, double ZI_025_A_M, double ZI_025_R_P, double ZI_025_R_M, double ZI_050_A_P, double ZI_050_A_M, double ZI_050_R_P, double ZI_050_R_M, double ZI_075_A_P, double ZI_075_A_M, double ZI_075_R_P, double ZI_075_R_M, double ZI_125_A_P, double ZI_125_A_M, double ZI_125_R_P, double ZI_125_R_M, double ZI_200_A_P, double ZI_200_A_M, double ZI_200_R_P, double ZI_200_R_M, out Nullable<float> ZI_025_A_MS, out Nullable<float> ZI_025_R_MS, out Nullable<float> ZI_050_A_MS, out Nullable<float> ZI_050_R_MS, out Nullable<float> ZI_075_A_MS, out Nullable<float> ZI_075_R_MS, out Nullable<float> ZI_125_A_MS, out Nullable<float> ZI_125_R_MS, out Nullable<float> ZI_200_A_MS, out Nullable<float> ZI_200_R_MS, out Nullable<float> ZI_025_A_OMM, out Nullable<float> ZI_025_R_OMM, out Nullable<float> ZI_050_A_OMM, out Nullable<float> ZI_050_R_OMM, out Nullable<float> ZI_075_A_OMM, out Nullable<float> ZI_075_R_OMM, out Nullable<float> ZI_125_A_OMM, out Nullable<float> ZI_125_R_OMM, out Nullable<float> ZI_200_A_OMM, out Nullable<float> ZI_200_R_OMM)
    {
        IK5Wrapper.Calculate(ZI_025_A_P, ZI_025_A_M, ZI_025_R_P, ZI_025_R_M, ZI_050_A_P, ZI_050_A_M, ZI_050_R_P, ZI_050_R_M, ZI_075_A_P, ZI_075_A_M, ZI_075_R_P, ZI_075_R_M, ZI_125_A_P, ZI_125_A_M, ZI_125_R_P, ZI_125_R_M, ZI_200_A_P, ZI_200_A_M, ZI_200_R_P, ZI_200_R_M, out ZI_025_A_MS, out ZI_025_R_MS, out ZI_050_A_MS, out ZI_050_R_MS, out ZI_075_A_MS, out ZI_075_R_MS, out ZI_125_A_MS, out ZI_125_R_MS, out ZI_200_A_MS, out ZI_200_R_MS, out ZI_025_A_OMM, out ZI_025_R_OMM, out ZI_050_A_OMM, out ZI_050_R_OMM, out ZI_075_A_OMM, out ZI_075_R_OMM, out ZI_125_A_OMM, out ZI_125_R_OMM, out ZI_200_A_OMM, out ZI_200_R_OMM);
    }

    /// <summary>
    /// Returns the library's result unchanged; the load applies to the same instance that Calculate
    /// uses.
    /// </summary>
    public bool LoadCalibrationFile(string @file)
    {
        return  IK5Wrapper.LoadCalibrationFile(file);
    }
}
}
