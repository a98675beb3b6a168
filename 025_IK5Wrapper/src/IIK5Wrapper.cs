using System;

namespace IK5Wrapper
{
    /// <summary>
    /// The IK5 calculation as MyIK5Wrapper exposes it: a calibration file is loaded, then each
    /// set of probe readings is turned into conductivities and resistivities.
    /// </summary>
    public interface IIK5Wrapper
    {
        void Calculate(double ZI_025_A_P, double ZI_025_A_M, double ZI_025_R_P, double ZI_025_R_M, double ZI_050_A_P, double ZI_050_A_M, double ZI_050_R_P, double ZI_050_R_M, double ZI_075_A_P, double ZI_075_A_M, double ZI_075_R_P, double ZI_075_R_M, double ZI_125_A_P, double ZI_125_A_M, double ZI_125_R_P, double ZI_125_R_M, double ZI_200_A_P, double ZI_200_A_M, double ZI_200_R_P, double ZI_200_R_M, out Nullable<float> ZI_025_A_MS, out Nullable<float> ZI_025_R_MS, out Nullable<float> ZI_050_A_MS, out Nullable<float> ZI_050_R_MS, out Nullable<float> ZI_075_A_MS, out Nullable<float> ZI_075_R_MS, out Nullable<float> ZI_125_A_MS, out Nullable<float> ZI_125_R_MS, out Nullable<float> ZI_200_A_MS, out Nullable<float> ZI_200_R_MS, out Nullable<float> ZI_025_A_OMM, out Nullable<float> ZI_025_R_OMM, out Nullable<float> ZI_050_A_OMM, out Nullable<float> ZI_050_R_OMM, out Nullable<float> ZI_075_A_OMM, out Nullable<float> ZI_075_R_OMM, out Nullable<float> ZI_125_A_OMM, out Nullable<float> ZI_125_R_OMM, out Nullable<float> ZI_200_A_OMM, out Nullable<float> ZI_200_R_OMM);

        bool LoadCalibrationFile(string @file);
    }
}
