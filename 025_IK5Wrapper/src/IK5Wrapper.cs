using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Xml;

#pragma warning disable 1591

namespace IK5Wrapper
{
    /// <summary>
	/// Класс обертка (интерфейс) для взаимодействия с библиотекой IK5Import.dll
    /// </summary>
	/// <remarks>
	/// Проект разработан на основе документации из файла "Формулы ИК5.docx"
	/// </remarks>
	//===============================================================================
	/// <summary>
	/// <para>Возможности класса библиотеки:</para>
	/// <para>- Загрузка калибровочного файла</para>
	/// <para>- вычисление до и после токовых параметров. Между расчетами возможно сохранение нулевого смещения</para>
	/// <para>- сохранение и загрузка нулевого смещения в текущий калибровочный файл</para>
	/// </summary>
	/// ----------------------------------------------------------------------------
	/// <example> 
	/// <para>пример подключения и использования интерфейса:</para>
	/// <code>
	///  //предусмотрено только одно создание интерфейса
	///  IK5Wrapper m_process = new IK5Wrapper();
	///  //загрузка калибровочного файла:
	///  m_process.LoadCalibrationFile("calibration.xml");
	///  
	///  double   zi_025_A_P, zi_025_A_M, zi_025_R_P, zi_025_R_M,	zi_050_A_P, ... 
	///  //здесь происходит любой расчет методом m_process.Calculate(...);
	/// 
	///  m_process.Calculate(zi_025_A_P, zi_025_A_M, zi_025_R_P, zi_025_R_M, zi_050_A_P, ...);
	///  //если требуется множественные измерения, то результаты
	///  //ResultParameters сохраняются как ZParametersBefore и ZParametersAfter
	///  
	///  IK5Wrapper.ConductivityParameters resultParameter = m_process.ZParametersAfter; // данные о токах
	///  //// доступ к conductivity
	///  fc.WriteValue("A05ЗИ30",  resultParameter.ZI_050_A_MS);
	///  fc.WriteValue("A1ЗИ30",   resultParameter.ZI_125_A_MS);
	///  fc.WriteValue("A2ЗИ30",   resultParameter.ZI_200_A_MS);
	///  fc.WriteValue("A025ЗИ30", resultParameter.ZI_025_A_MS);
	///  fc.WriteValue("A075ЗИ30", resultParameter.ZI_075_A_MS);
	/// 
	///  //// доступ к omega
	///  fc.WriteValue("AW05ЗИ30",  resultParameter.ZI_050_A_OMM);
	///  fc.WriteValue("AW1ЗИ30",   resultParameter.ZI_125_A_OMM);
	///  fc.WriteValue("AW2ЗИ30",   resultParameter.ZI_200_A_OMM);
	///  fc.WriteValue("AW025ЗИ30", resultParameter.ZI_025_A_OMM);
	///  fc.WriteValue("AW075ЗИ30", resultParameter.ZI_075_A_OMM);
	/// 
	///  resultParameter = m_process.ZParametersBefore;
	///  fc.WriteValue("AW05ЗИ30H",  resultParameter.ZI_050_A_OMM);
	///  fc.WriteValue("AW1ЗИ30H",   resultParameter.ZI_125_A_OMM);
	///  fc.WriteValue("AW2ЗИ30H",   resultParameter.ZI_200_A_OMM);
	///  fc.WriteValue("AW025ЗИ30H", resultParameter.ZI_025_A_OMM);
	///  fc.WriteValue("AW075ЗИ30H", resultParameter.ZI_075_A_OMM);
	/// 
	///  result = m_process.SetZerosOffset(...);
	///  // нулевое смещение сохраняется в калибровочный файл
	///
	/// </code>
	/// </example>
	/// ----------------------------------------------------------------------------

	// <summary>
	/// Класс предназначен для проведения расчетов и сохранения - загрузки данных
	/// результатов измерений (коэффициенты токовых параметров).
	/// Это описатели сопротивления
	/// для различных токов. 
	/// </summary>
    public class IK5Wrapper
    {

		private const Int32 matrixRows = 16;
		private const Int32 matrixCols = 20;
		private const Int32 probesCount = 5;

		private String calibrationFilename;
		private static NumberFormatInfo NFI;

		/// <summary>
		/// Параметры до Расчета
		/// </summary>
		private readonly ConductivityParameters zParametersBefore = new ConductivityParameters();
		public  ConductivityParameters ZParametersBefore { 
			get { return zParametersBefore; }
		}

		/// <summary>
		/// Параметры после Расчета
		/// </summary>
		private readonly ConductivityParameters zParametersAfter = new ConductivityParameters();
		public  ConductivityParameters ZParametersAfter { 
			get { return zParametersAfter; } 
		}

		/// <summary>
		/// Нулевое смещение с момента вызова метода SetZerosOffset
		/// </summary>
		private readonly ConductivityParameters zeroOffsets = new ConductivityParameters();
		public  ConductivityParameters ZeroOffsets {
			get { return zeroOffsets; }
		}

		/// <summary>
		///  ZERO_ZIa_0.5_A+  005 и Rp 005
		/// </summary>
		private Double ZERO_ZI_05_Ap = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_0.5_A-	003 и Rm 003
		/// </summary>
		private Double ZERO_ZI_05_Am = Double.NaN;

		/// <summary>
		/// ZERO_ZIr_0.5_R+	007 и Rp 007
		/// </summary>
		private Double ZERO_ZI_05_Rp = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_0.5_A-	010 и Rm 010
		/// </summary>
		private Double ZERO_ZI_05_Rm = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_0.25_A+ 013 и Rp 013
		/// </summary>
		private Double ZERO_ZI_03_Ap = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_0.25_A- 016 и Rm 016
		/// </summary>
		private Double ZERO_ZI_03_Am = Double.NaN;

		/// <summary>
		/// ZERO_ZIr_0.25_R+ 019 и Rp 017
		/// </summary>
		private Double ZERO_ZI_03_Rp = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_0.25_A- 022 и Rm 020
		/// </summary>
		private Double ZERO_ZI_03_Rm = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_0.85_A+ 025 и Rp 024
		/// </summary>
		private Double ZERO_ZI_085_Ap = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_0.85_A- 028 и Rm 027
		/// </summary>
		private Double ZERO_ZI_085_Am = Double.NaN;

		/// <summary>
		/// ZERO_ZIr_0.85_R+ 031 и Rp 030
		/// </summary>
		private Double ZERO_ZI_085_Rp = Double.NaN;

		/// <summary>
		/// ZERO_ZIr_0.85_R- 034 и Rm 033
		/// </summary>
		private Double ZERO_ZI_085_Rm = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_1.26_A+ 037 и Rp 037
		/// </summary>
		private Double ZERO_ZI_126_Ap = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_1.26_A- 040 и Rm 040
		/// </summary>
		private Double ZERO_ZI_126_Am = Double.NaN;

		/// <summary>
		/// ZERO_ZIr_1.26_R+ 043 и Rp 040
		/// </summary>
		private Double ZERO_ZI_126_Rp = Double.NaN;

		/// <summary>
		/// ZERO_ZIr_1.26_R- 046 и Rm 043
		/// </summary>
		private Double ZERO_ZI_126_Rm = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_2.05_A+ 049 и Rp 047
		/// </summary>
		private Double ZERO_ZI_205_Ap = Double.NaN;

		/// <summary>
		/// ZERO_ZIa_2.05_A- 052 и Rm 048
		/// </summary>
		private Double ZERO_ZI_205_Am = Double.NaN;

		/// <summary>
		/// ZERO_ZIr_2.05_R+ 055 и Rp 050
		/// </summary>
		private Double ZERO_ZI_205_Rp = Double.NaN;

		/// <summary>
		/// ZERO_ZIr_2.05_R- 058 и Rm 053
		/// </summary>
		private Double ZERO_ZI_205_Rm = Double.NaN;
		
		/// <summary>
		///  PHASE.ZIa_0.5_A_+	
		/// </summary>
		private Double PHASE_ZI_05_Ap = Double.NaN;

		/// <summary>
		/// PHASE.ZIa_0.5_A_-	
		/// </summary>
		private Double PHASE_ZI_05_Am = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_0.5_R_+	
		/// </summary>
		private Double PHASE_ZI_05_Rp = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_0.5_R_-	
		/// </summary>
		private Double PHASE_ZI_05_Rm = Double.NaN;

		/// <summary>
		/// PHASE.ZIa_0.25_A_+	
		/// </summary>
		private Double PHASE_ZI_03_Ap = Double.NaN;

		/// <summary>
		/// PHASE.ZIa_0.25_A_-	
		/// </summary>
		private Double PHASE_ZI_03_Am = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_0.25_R_+	
		/// </summary>
		private Double PHASE_ZI_03_Rp = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_0.25_R_-	
		/// </summary>
		private Double PHASE_ZI_03_Rm = Double.NaN;

		/// <summary>
		/// PHASE.ZIa_0.85_A_+	
		/// </summary>
		private Double PHASE_ZI_085_Ap = Double.NaN;

		/// <summary>
		/// PHASE.ZIa_0.85_A_-	
		/// </summary>
		private Double PHASE_ZI_085_Am = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_0.85_R_+	
		/// </summary>
		private Double PHASE_ZI_085_Rp = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_0.85_R_-	
		/// </summary>
		private Double PHASE_ZI_085_Rm = Double.NaN; 

		/// <summary>
		/// PHASE.ZIa_1.26_A_+	
		/// </summary>
		private Double PHASE_ZI_126_Ap = Double.NaN;

		/// <summary>
		/// PHASE.ZIa_1.26_A_-	
		/// </summary>
		private Double PHASE_ZI_126_Am = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_1.26_R_+	
		/// </summary>
		private Double PHASE_ZI_126_Rp = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_1.26_R_-	
		/// </summary>
		private Double PHASE_ZI_126_Rm = Double.NaN;

		/// <summary>
		/// PHASE.ZIa_2.05_A_+	
		/// </summary>
		private Double PHASE_ZI_205_Ap = Double.NaN;

		/// <summary>
		/// PHASE.ZIa_2.05_A_-	
		/// </summary>
		private Double PHASE_ZI_205_Am = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_2.05_R_+	
		/// </summary>
		private Double PHASE_ZI_205_Rp = Double.NaN;

		/// <summary>
		/// PHASE.ZIr_2.05_R_-	
		/// </summary>
		private Double PHASE_ZI_205_Rm = Double.NaN;

	 /// <summary>
	 /// Нужно ввести значения из калибровочного файла
	 /// </summary>
		private Double IM_ZI_05_A = Double.NaN;
		private Double IM_ZI_05_R = Double.NaN; 
		private Double IM_ZI_03_A = Double.NaN;
		private Double IM_ZI_03_R = Double.NaN;
		private Double IM_ZI_085_A = Double.NaN;
		private Double IM_ZI_085_R = Double.NaN;
		private Double IM_ZI_126_A = Double.NaN;
		private Double IM_ZI_126_R = Double.NaN;
		private Double IM_ZI_205_A = Double.NaN;
		private Double IM_ZI_205_R = Double.NaN;

	 /// <summary>
	 /// Матрица сопротивлений считанного файла
	 /// </summary>
		private Double[,] matrix = new Double[matrixRows, matrixCols];

		/// <summary>
		/// <para>Конструктор класса</para>
		/// <para>Предназначение:</para>
		/// <para>- Задание формата числа десятичного разделителя(точка), Параметры разделителей
		/// валюты, разделителей процента и разделителей группы чисел - пустые строки</para>
		/// </summary>
		public IK5Wrapper()
		{
			// NFI is static but is reassigned by every constructor. Parsing uses "." as the
			// decimal separator and no group separator, whatever the current culture.
			NFI = new NumberFormatInfo();
			NFI.NumberDecimalSeparator        = ".";
			NFI.CurrencyGroupSeparator        =
			NFI.PercentGroupSeparator         =
			NFI.NumberGroupSeparator          = String.Empty;
		}

		/// <summary>
		/// Загрузка калибровочного файла
		/// </summary>
		/// <param name="filename">полное имя файла</param>
		/// <returns>
		/// <para>True - если успешно</para>
		/// <para>False - если ошибка</para>
		/// </returns>
        public bool LoadCalibrationFile(String filename)
        {
            if (String.IsNullOrEmpty(filename)) return false;
            if (File.Exists(filename) == false) return false;

            // The file name is kept before parsing succeeds, so a later save can target a file
            // whose load returned false.
            calibrationFilename = filename;

            XmlDocument doc = new XmlDocument();
            try
            {
                // Only XmlException is caught, so I/O errors from reading the file propagate to
                // the caller.
                doc.Load(filename);
            }
            catch (XmlException)
            {
                return false;
            }

            XmlElement elem = doc["Calibration"];
            if (elem == null) return false;

            elem = elem["Tool"];
            if (elem == null) return false;

            XmlElement source = elem["Induction5Calc"];
            if (source == null) return false;
            if (RestoreCalibrationSource(source) == false) return false;

            Double[,] zero = new Double[probesCount, 4],
                      k    = new Double[probesCount, 2],
                      phi  = new Double[probesCount, 2];
            // Calibration5Matrix overwrites the ZERO, IM and PHASE fields read from Coeffs just
            // before, so attributes in Coeffs only survive if the matrix step is skipped; if the
            // fit fails for any probe, the load returns false.
            Boolean[] quality = Calibration5Matrix(matrix, zero, k, phi);
            if (quality.Contains(false)) return false;

			// Probe 0 is the 0.25 spacing, which the field names call 03; the probe order 0.25,
			// 0.5, 0.85, 1.26, 2.05 must match the column blocks of the matrix.
			ZERO_ZI_03_Ap = zero[0, 0]; 	ZERO_ZI_03_Am = zero[0, 1]; 	ZERO_ZI_03_Rp = zero[0, 2]; 	ZERO_ZI_03_Rm = zero[0, 3];
			ZERO_ZI_05_Ap = zero[1, 0]; 	ZERO_ZI_05_Am = zero[1, 1]; 	ZERO_ZI_05_Rp = zero[1, 2]; 	ZERO_ZI_05_Rm = zero[1, 3]; 
			ZERO_ZI_085_Ap = zero[2, 0]; 	ZERO_ZI_085_Am = zero[2, 1]; 	ZERO_ZI_085_Rp = zero[2, 2]; 	ZERO_ZI_085_Rm = zero[2, 3];
			ZERO_ZI_126_Ap = zero[3, 0]; 	ZERO_ZI_126_Am = zero[3, 1]; 	ZERO_ZI_126_Rp = zero[3, 2]; 	ZERO_ZI_126_Rm = zero[3, 3]; 
			ZERO_ZI_205_Ap = zero[4, 0]; 	ZERO_ZI_205_Am = zero[4, 1]; 	ZERO_ZI_205_Rp = zero[4, 2]; 	ZERO_ZI_205_Rm = zero[4, 3];
				 		
			// The index k[p,0] is the active coefficient and k[p,1] is the reactive one, taken
			// from KA and KR in phiK.
			IM_ZI_03_A = k[0, 0]; 	IM_ZI_03_R = k[0, 1]; 
			IM_ZI_05_A = k[1, 0];	IM_ZI_05_R = k[1, 1];
  			IM_ZI_085_A = k[2, 0];	IM_ZI_085_R = k[2, 1];
  			IM_ZI_126_A = k[3, 0];	IM_ZI_126_R = k[3, 1];
  			IM_ZI_205_A = k[4, 0];	IM_ZI_205_R = k[4, 1];
						
  			// The matrix fit returns angles, but CalcConductivity expects their sines and cosines,
  			// so A fields take the sine and R fields take the cosine of the same angle. For
  			// example, phi[0,0] = 0.1 gives PHASE_ZI_03_Ap ≈ 0.0998 and PHASE_ZI_03_Rp ≈ 0.995.
  			PHASE_ZI_03_Ap = Math.Sin(phi[0, 0]);	PHASE_ZI_03_Am = Math.Sin(phi[0, 1]);	PHASE_ZI_03_Rp = Math.Cos(phi[0, 0]);	PHASE_ZI_03_Rm = Math.Cos(phi[0, 1]);
			PHASE_ZI_05_Ap = Math.Sin(phi[1, 0]);	PHASE_ZI_05_Am = Math.Sin(phi[1, 1]);	PHASE_ZI_05_Rp = Math.Cos(phi[1, 0]);	PHASE_ZI_05_Rm = Math.Cos(phi[1, 1]);
  			PHASE_ZI_085_Ap = Math.Sin(phi[2, 0]);	PHASE_ZI_085_Am = Math.Sin(phi[2, 1]);	PHASE_ZI_085_Rp = Math.Cos(phi[2, 0]);	PHASE_ZI_085_Rm = Math.Cos(phi[2, 1]);	
			PHASE_ZI_126_Ap = Math.Sin(phi[3, 0]);	PHASE_ZI_126_Am = Math.Sin(phi[3, 1]);	PHASE_ZI_126_Rp = Math.Cos(phi[3, 0]);	PHASE_ZI_126_Rm = Math.Cos(phi[3, 1]);
  			PHASE_ZI_205_Ap = Math.Sin(phi[4, 0]);	PHASE_ZI_205_Am = Math.Sin(phi[4, 1]);	PHASE_ZI_205_Rp = Math.Cos(phi[4, 0]);	PHASE_ZI_205_Rm = Math.Cos(phi[4, 1]);

            return true;
        }

		/// <summary>
		/// Главный метод, анализируемый измерения в соответствии с калибровками и формулами для получения резистивных 
		/// данных путем закладки измерений
		/// </summary>
		/// <param name="ZI_025_A_P">ZIa_0.25_A_+</param>
		/// <param name="ZI_025_A_M">ZIa_0.25_A_-</param>
		/// <param name="ZI_025_R_P">ZIr_0.25_R_+</param>
		/// <param name="ZI_025_R_M">ZIr_0.25_R_-</param>
		/// <param name="ZI_050_A_P">ZIa_0.5_A_+</param>
		/// <param name="ZI_050_A_M">ZIa_0.5_A_-</param>
		/// <param name="ZI_050_R_P">ZIr_0.5_R_+</param>
		/// <param name="ZI_050_R_M">ZIr_0.5_R_-</param>
		/// <param name="ZI_075_A_P">ZIa_0.85_A_+</param>
		/// <param name="ZI_075_A_M">ZIa_0.85_A_-</param>
		/// <param name="ZI_075_R_P">ZIr_0.85_R_+</param>
		/// <param name="ZI_075_R_M">ZIr_0.85_R_-</param>
		/// <param name="ZI_125_A_P">ZIa_1.26_A_+</param>
		/// <param name="ZI_125_A_M">ZIa_1.26_A_-</param>
		/// <param name="ZI_125_R_P">ZIr_1.26_R_+</param>
		/// <param name="ZI_125_R_M">ZIr_1.26_R_-</param>
		/// <param name="ZI_200_A_P">ZIa_2.05_A_+</param>
		/// <param name="ZI_200_A_M">ZIa_2.05_A_-</param>
		/// <param name="ZI_200_R_P">ZIr_2.05_R_+</param>
		/// <param name="ZI_200_R_M">ZIr_2.05_R_-</param>
		/// <param name="ZI_025_A_MS">A025ЗИ30 : ZERO_ZIa_025_AMS</param>
		/// <param name="ZI_025_R_MS">R025ЗИ30 : ZERO_ZIr_025_RMS</param>
		/// <param name="ZI_050_A_MS">A05ЗИ30  : ZERO_ZIa_05_AMS</param>
		/// <param name="ZI_050_R_MS">R05ЗИ30  : ZERO_ZIr_05_RMS</param>
		/// <param name="ZI_075_A_MS">A075ЗИ30 : ZERO_ZIa_075_AMS</param>
		/// <param name="ZI_075_R_MS">R075ЗИ30 : ZERO_ZIr_075_RMS</param>
		/// <param name="ZI_125_A_MS">A1ЗИ30   : ZERO_ZIa_125_AMS</param>
		/// <param name="ZI_125_R_MS">R1ЗИ30   : ZERO_ZIr_125_RMS</param>
		/// <param name="ZI_200_A_MS">A2ЗИ30   : ZERO_ZIa_2_AMS</param>
		/// <param name="ZI_200_R_MS">R2ЗИ30   : ZERO_ZIr_2_RMS</param>
		/// <param name="ZI_025_A_OMM">AW025ЗИ30 : CALC_CON_RES_OM_025_A</param>
		/// <param name="ZI_025_R_OMM">RW025ЗИ30 : CALC_CON_RES_OM_025_R</param>
		/// <param name="ZI_050_A_OMM">AW05ЗИ30  : CALC_CON_RES_OM_050_A</param>
		/// <param name="ZI_050_R_OMM">RW05ЗИ30  : CALC_CON_RES_OM_050_R</param>
		/// <param name="ZI_075_A_OMM">AW075ЗИ30 : CALC_CON_RES_OM_075_A</param>
		/// <param name="ZI_075_R_OMM">RW075ЗИ30 : CALC_CON_RES_OM_075_R</param>
		/// <param name="ZI_125_A_OMM">AW1ЗИ30   : CALC_CON_RES_OM_125_A</param>
		/// <param name="ZI_125_R_OMM">RW1ЗИ30   : CALC_CON_RES_OM_125_R</param>
		/// <param name="ZI_200_A_OMM">AW2ЗИ30   : CALC_CON_RES_OM_200_A</param>
		/// <param name="ZI_200_R_OMM">RW2ЗИ30   : CALC_CON_RES_OM_200_R</param>
        public void Calculate(Double ZI_025_A_P, Double ZI_025_A_M, Double ZI_025_R_P, Double ZI_025_R_M,
							  Double ZI_050_A_P, Double ZI_050_A_M, Double ZI_050_R_P, Double ZI_050_R_M,
							  Double ZI_075_A_P, Double ZI_075_A_M, Double ZI_075_R_P, Double ZI_075_R_M,
							  Double ZI_125_A_P, Double ZI_125_A_M, Double ZI_125_R_P, Double ZI_125_R_M,
							  Double ZI_200_A_P, Double ZI_200_A_M, Double ZI_200_R_P, Double ZI_200_R_M,
							  out Single? 	ZI_025_A_MS, out Single? 	ZI_025_R_MS,
							  out Single? 	ZI_050_A_MS, out Single? 	ZI_050_R_MS,
							  out Single?  	ZI_075_A_MS, out Single? 	ZI_075_R_MS,
							  out Single? 	ZI_125_A_MS, out Single? 	ZI_125_R_MS,
							  out Single? 	ZI_200_A_MS, out Single? 	ZI_200_R_MS,					  
							  out Single?	ZI_025_A_OMM, out Single?	ZI_025_R_OMM,
							  out Single?	ZI_050_A_OMM, out Single?	ZI_050_R_OMM,
							  out Single?	ZI_075_A_OMM, out Single?	ZI_075_R_OMM,
							  out Single?	ZI_125_A_OMM, out Single?	ZI_125_R_OMM,
							  out Single?	ZI_200_A_OMM, out Single?	ZI_200_R_OMM)
		{

			// инициализация выходных значений
			ZI_025_A_MS = ZI_025_R_MS = null;
			ZI_050_A_MS = ZI_050_R_MS = null;
			ZI_075_A_MS = ZI_075_R_MS = null;
			ZI_125_A_MS = ZI_125_R_MS = null;
			ZI_200_A_MS = ZI_200_R_MS = null;
			ZI_025_A_OMM = ZI_025_R_OMM = null;
			ZI_050_A_OMM = ZI_050_R_OMM = null;
			ZI_075_A_OMM = ZI_075_R_OMM = null;
			ZI_125_A_OMM = ZI_125_R_OMM = null;
			ZI_200_A_OMM = ZI_200_R_OMM = null;
			
			// copy "raw" data
			Double A    , R    ;
			CalcConductivity(ZERO_ZI_03_Ap, ZERO_ZI_03_Am, ZI_025_A_P, ZI_025_A_M, ZERO_ZI_03_Rp, ZERO_ZI_03_Rm, ZI_025_R_P, ZI_025_R_M, IM_ZI_03_A, IM_ZI_03_R, PHASE_ZI_03_Ap, PHASE_ZI_03_Am, PHASE_ZI_03_Rp, PHASE_ZI_03_Rm, out   A, out   R);
			ZI_025_A_MS = (Single)A;
			ZI_025_R_MS = (Single)R;
			CalcConductivity(ZERO_ZI_05_Ap, ZERO_ZI_05_Am, ZI_050_A_P, ZI_050_A_M, ZERO_ZI_05_Rp, ZERO_ZI_05_Rm, ZI_050_R_P, ZI_050_R_M, IM_ZI_05_A, IM_ZI_05_R, PHASE_ZI_05_Ap, PHASE_ZI_05_Am, PHASE_ZI_05_Rp, PHASE_ZI_05_Rm, out   A, out   R);
			ZI_050_A_MS = (Single)A;
			ZI_050_R_MS = (Single)R;
			CalcConductivity(ZERO_ZI_085_Ap, ZERO_ZI_085_Am, ZI_075_A_P, ZI_075_A_M, ZERO_ZI_085_Rp, ZERO_ZI_085_Rm, ZI_075_R_P, ZI_075_R_M, IM_ZI_085_A, IM_ZI_085_R, PHASE_ZI_085_Ap, PHASE_ZI_085_Am, PHASE_ZI_085_Rp, PHASE_ZI_085_Rm, out   A, out   R);
			ZI_075_A_MS = (Single)A;
			ZI_075_R_MS = (Single)R;
			CalcConductivity(ZERO_ZI_126_Ap, ZERO_ZI_126_Am, ZI_125_A_P, ZI_125_A_M, ZERO_ZI_126_Rp, ZERO_ZI_126_Rm, ZI_125_R_P, ZI_125_R_M, IM_ZI_126_A, IM_ZI_126_R, PHASE_ZI_126_Ap, PHASE_ZI_126_Am, PHASE_ZI_126_Rp, PHASE_ZI_126_Rm, out   A, out   R);
			ZI_125_A_MS = (Single)A;
			ZI_125_R_MS = (Single)R;
			CalcConductivity(ZERO_ZI_205_Ap, ZERO_ZI_205_Am, ZI_200_A_P, ZI_200_A_M, ZERO_ZI_205_Rp, ZERO_ZI_205_Rm, ZI_200_R_P, ZI_200_R_M, IM_ZI_205_A, IM_ZI_205_R, PHASE_ZI_205_Ap, PHASE_ZI_205_Am, PHASE_ZI_205_Rp, PHASE_ZI_205_Rm, out   A, out   R);
			ZI_200_A_MS = (Single)A;
			ZI_200_R_MS = (Single)R;

			// copy before correction
			ZParametersBefore.ZI_025_A_MS = (Single)(ZI_025_A_MS ?? Single.NaN);
			ZParametersBefore.ZI_050_A_MS = (Single)(ZI_050_A_MS ?? Single.NaN);
			ZParametersBefore.ZI_075_A_MS = (Single)(ZI_075_A_MS ?? Single.NaN);
			ZParametersBefore.ZI_125_A_MS = (Single)(ZI_125_A_MS ?? Single.NaN);
			ZParametersBefore.ZI_200_A_MS = (Single)(ZI_200_A_MS ?? Single.NaN);
			ZParametersBefore.ZI_025_R_MS = (Single)(ZI_025_R_MS ?? Single.NaN);
			ZParametersBefore.ZI_050_R_MS = (Single)(ZI_050_R_MS ?? Single.NaN);
			ZParametersBefore.ZI_075_R_MS = (Single)(ZI_075_R_MS ?? Single.NaN);
			ZParametersBefore.ZI_125_R_MS = (Single)(ZI_125_R_MS ?? Single.NaN);
			ZParametersBefore.ZI_200_R_MS = (Single)(ZI_200_R_MS ?? Single.NaN);


			// A nullable minus a nullable yields null if either side is null. ZI_*_MS were
			// assigned above, so only the offset's own value matters here; a NaN offset turns the
			// result into NaN.
			ZI_025_A_MS -= (Single?)ZeroOffsets.ZI_025_A_MS;
			ZI_050_A_MS -= (Single?)ZeroOffsets.ZI_050_A_MS;
			ZI_075_A_MS -= (Single?)ZeroOffsets.ZI_075_A_MS;
			ZI_125_A_MS -= (Single?)ZeroOffsets.ZI_125_A_MS;
			ZI_200_A_MS -= (Single?)ZeroOffsets.ZI_200_A_MS;
			ZI_025_R_MS -= (Single?)ZeroOffsets.ZI_025_R_MS;
			ZI_050_R_MS -= (Single?)ZeroOffsets.ZI_050_R_MS;
			ZI_075_R_MS -= (Single?)ZeroOffsets.ZI_075_R_MS;
			ZI_125_R_MS -= (Single?)ZeroOffsets.ZI_125_R_MS;
			ZI_200_R_MS -= (Single?)ZeroOffsets.ZI_200_R_MS;

			// и двигаем их дальше
			ZParametersAfter.ZI_025_A_MS = (Single)(ZI_025_A_MS ?? Single.NaN);
			ZParametersAfter.ZI_050_A_MS = (Single)(ZI_050_A_MS ?? Single.NaN);
			ZParametersAfter.ZI_075_A_MS = (Single)(ZI_075_A_MS ?? Single.NaN);
			ZParametersAfter.ZI_125_A_MS = (Single)(ZI_125_A_MS ?? Single.NaN);
			ZParametersAfter.ZI_200_A_MS = (Single)(ZI_200_A_MS ?? Single.NaN);
			ZParametersAfter.ZI_025_R_MS = (Single)(ZI_025_R_MS ?? Single.NaN);
			ZParametersAfter.ZI_050_R_MS = (Single)(ZI_050_R_MS ?? Single.NaN);
			ZParametersAfter.ZI_075_R_MS = (Single)(ZI_075_R_MS ?? Single.NaN);
			ZParametersAfter.ZI_125_R_MS = (Single)(ZI_125_R_MS ?? Single.NaN);
			ZParametersAfter.ZI_200_R_MS = (Single)(ZI_200_R_MS ?? Single.NaN);

			// The value 0x8000 is both the initial resistivity and the sentinel that SKIN3I writes
			// back into intermediateResistivity. When an output still equals it, that channel is
			// reported as NaN instead of 1/value.
			Single AbsoluteResistivity = 0x8000; // 2^15
			Single ReactiveResistivity = 0x8000; // 2^15
			Single intermediateResistivity = 0x8000; // 2^15 как результат вычислений
			// If the native library is absent, the method returns here: the MS outputs and both
			// parameter sets are filled, but every OMM output stays null.
			if (IK5Import.IsDllExits() == false) return;

			// The .Value call cannot throw here, because every MS output was assigned a non-null
			// value before this point.
			Single activeConductivity = ZI_025_A_MS.Value;
			Single reactiveConductivity = ZI_025_R_MS.Value;
			IK5Import.SKIN3I03(ref activeConductivity, ref reactiveConductivity, ref AbsoluteResistivity, ref ReactiveResistivity, ref intermediateResistivity);
			// The result is the conductivity reciprocal 1/resistivity. For example, a resistivity
			// of 4 gives 0.25.
			if (AbsoluteResistivity  == intermediateResistivity) ZI_025_A_OMM = Single.NaN; // 0.25M
			else ZI_025_A_OMM = 1 / AbsoluteResistivity;

			if (ReactiveResistivity  == intermediateResistivity) ZI_025_R_OMM = Single.NaN; // 0.25
			else ZI_025_R_OMM = 1 / ReactiveResistivity;

			///------------------------------------------------
			Single r    = 100;
			Single scale = 0.5f;
			activeConductivity = ZI_050_A_MS.Value;
			reactiveConductivity = ZI_050_R_MS.Value;
			// The 0.25 probe uses SKIN3I03, but the other probes use SKIN3I with the probe spacing
			// as the scale.
			IK5Import.SKIN3I(ref r, ref scale, ref activeConductivity, ref reactiveConductivity, ref AbsoluteResistivity, ref ReactiveResistivity, ref intermediateResistivity);
			if (AbsoluteResistivity  == intermediateResistivity) ZI_050_A_OMM = Single.NaN; // 0.5 M
			else ZI_050_A_OMM = 1 / AbsoluteResistivity;

			if (ReactiveResistivity  == intermediateResistivity) ZI_050_R_OMM = Single.NaN; // 0.5
			else ZI_050_R_OMM = 1 / ReactiveResistivity;

			///------------------------------------------------
			scale = 0.85f;
			activeConductivity = ZI_075_A_MS.Value;
			reactiveConductivity = ZI_075_R_MS.Value;
			IK5Import.SKIN3I(ref r, ref scale, ref activeConductivity, ref reactiveConductivity, ref AbsoluteResistivity, ref ReactiveResistivity, ref intermediateResistivity);
			if (AbsoluteResistivity  == intermediateResistivity) ZI_075_A_OMM = Single.NaN; // 0.85 M
			else ZI_075_A_OMM = 1 / AbsoluteResistivity;

			if (ReactiveResistivity  == intermediateResistivity) ZI_075_R_OMM = Single.NaN; // 0.85
			else ZI_075_R_OMM = 1 / ReactiveResistivity;

			///------------------------------------------------
			scale = 1.26f;
			activeConductivity = ZI_125_A_MS.Value;
			reactiveConductivity = ZI_125_R_MS.Value;
			IK5Import.SKIN3I(ref r, ref scale, ref activeConductivity, ref reactiveConductivity, ref AbsoluteResistivity, ref ReactiveResistivity, ref intermediateResistivity);
			if (AbsoluteResistivity  == intermediateResistivity) ZI_125_A_OMM = Single.NaN; // 1.26 M
			else ZI_125_A_OMM = 1 / AbsoluteResistivity;

			if (ReactiveResistivity  == intermediateResistivity) ZI_125_R_OMM = Single.NaN; // 1.26
			else ZI_125_R_OMM = 1 / ReactiveResistivity;

			///------------------------------------------------
			scale = 2.05f;
			activeConductivity = ZI_200_A_MS.Value;
			reactiveConductivity = ZI_200_R_MS.Value;
			IK5Import.SKIN3I(ref r, ref scale, ref activeConductivity, ref reactiveConductivity, ref AbsoluteResistivity, ref ReactiveResistivity, ref intermediateResistivity);
			if (AbsoluteResistivity == intermediateResistivity) ZI_200_A_OMM = Single.NaN; // 2.05 M
			else ZI_200_A_OMM = 1 / AbsoluteResistivity;

			if (ReactiveResistivity == intermediateResistivity) ZI_200_R_OMM = Single.NaN; // 2.05
			else ZI_200_R_OMM = 1 / ReactiveResistivity;

		}
		
		/// <summary>
		/// <para>Устанавливает смещение нулей для данных активного и реактивного тока.</para>
		/// <para>Если выброшено исключение, то данные не меняются</para>
		/// </summary>
		/// <param name="zeroOffsetZI_025_A_MS">Смещение измеренных данных для значений A025ЗИ30</param>
		/// <param name="zeroOffsetZI_025_R_MS">Смещение измеренных данных для значений R025ЗИ30</param>
		/// <param name="zeroOffsetZI_050_A_MS">Смещение измеренных данных для значений A05ЗИ30</param>
		/// <param name="zeroOffsetZI_050_R_MS">Смещение измеренных данных для значений R05ЗИ30</param>
		/// <param name="zeroOffsetZI_075_A_MS">Смещение измеренных данных для значений A075ЗИ30</param>
		/// <param name="zeroOffsetZI_075_R_MS">Смещение измеренных данных для значений R075ЗИ30</param>
		/// <param name="zeroOffsetZI_125_A_MS">Смещение измеренных данных для значений A1ЗИ30</param>
		/// <param name="zeroOffsetZI_125_R_MS">Смещение измеренных данных для значений R1ЗИ30</param>
		/// <param name="zeroOffsetZI_200_A_MS">Смещение измеренных данных для значений A2ЗИ30</param>
		/// <param name="zeroOffsetZI_200_R_MS">Смещение измеренных данных для значений R2ЗИ30</param>
		/// <returns>
		/// <para>True - если данные успешно сохранены</para>
		/// <para>False - сохранение не удалось</para>
		/// </returns>
		public Boolean SetZerosOffset(
			Double zeroOffsetZI_025_A_MS, Double zeroOffsetZI_025_R_MS,
			Double zeroOffsetZI_050_A_MS, Double zeroOffsetZI_050_R_MS,
			Double zeroOffsetZI_075_A_MS, Double zeroOffsetZI_075_R_MS,
			Double zeroOffsetZI_125_A_MS, Double zeroOffsetZI_125_R_MS,
			Double zeroOffsetZI_200_A_MS, Double zeroOffsetZI_200_R_MS )
		{
			// This check never trips, because zeroOffsets is readonly and initialised at
			// construction; the new offsets are kept in memory even if the save that follows
			// fails.
			if (zeroOffsets == null) return false;
			zeroOffsets.ZI_025_A_MS = (Single)zeroOffsetZI_025_A_MS; 
			zeroOffsets.ZI_025_R_MS = (Single)zeroOffsetZI_025_R_MS; 
			zeroOffsets.ZI_050_A_MS = (Single)zeroOffsetZI_050_A_MS; 
			zeroOffsets.ZI_050_R_MS = (Single)zeroOffsetZI_050_R_MS; 
			zeroOffsets.ZI_075_A_MS = (Single)zeroOffsetZI_075_A_MS; 
			zeroOffsets.ZI_075_R_MS = (Single)zeroOffsetZI_075_R_MS;
			zeroOffsets.ZI_125_A_MS = (Single)zeroOffsetZI_125_A_MS; 
			zeroOffsets.ZI_125_R_MS = (Single)zeroOffsetZI_125_R_MS; 
			zeroOffsets.ZI_200_A_MS = (Single)zeroOffsetZI_200_A_MS; 
			zeroOffsets.ZI_200_R_MS = (Single)zeroOffsetZI_200_R_MS; 
			// The new offsets take effect in the next Calculate call whether or not the file save
			// succeeds.
			return SaveCalibrationFile();
		}

		/// <summary>
		/// Сброс нулевого смещения в начальное значение
		/// </summary>
		/// <returns>
		/// <para>True - данные успешно сохранены</para>
		/// <para>False - сохранение не удалось</para>
		/// </returns>
		public Boolean ResetZeroOffset()
		{
			if (zeroOffsets == null) return false;
			zeroOffsets.Reset();
			return SaveCalibrationFile();
		}

		/// <summary>
		/// Сохранение текущего калибровочного файла, загруженного ранее с внесенными в него изменениями
		/// </summary>
		/// <returns> 
		/// <para>True - сохранение успешно</para>
		/// <para>False - сохранение не удалось</para>
		/// </returns>
		private Boolean SaveCalibrationFile()
		{
			// This requires an earlier successful LoadCalibrationFile, since calibrationFilename
			// is set even when the later parsing in that method fails.
			if (String.IsNullOrEmpty(calibrationFilename)) return false;
			if (File.Exists(calibrationFilename) == false) return false;

			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(calibrationFilename);
			}
			catch (XmlException)
			{
				return false;
			}

			XmlElement elem = doc["Calibration"];
			if (elem == null) return false;

			elem = elem["Tool"];
			if (elem == null) return false;

			XmlElement calc = elem["Induction5Calc"];
			if (calc == null) return false;
			
			// The old ZeroOffset node is replaced rather than merged, so only what StoreToXml
			// writes remains.
			XmlElement zero = calc["ZeroOffset"];
			if (zero != null) calc.RemoveChild(zero);

			zero = calc.OwnerDocument.CreateElement("ZeroOffset");
			ZeroOffsets.StoreToXml(zero);
			calc.AppendChild(zero);

			try
			{
				// An IOException or UnauthorizedAccessException during the save is not caught here
				// and reaches the caller.
				doc.Save(calibrationFilename);
			}
			catch (XmlException) 
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
        /// Расчет удельного сопротивления пласта(см.документ "Формулы ИК5.doc" рисунок 2, таблица 9.1)
		/// </summary>
		/// <param name="a_plus">ZERO_ZIa_Aplus</param>
		/// <param name="a_minus">ZERO_ZIa_Aminus</param>
		/// <param name="A_plus">ZIa_A_+</param>
		/// <param name="A_minus">ZIa_A_-</param>
		/// <param name="r_plus">ZERO_ZIr_Rplus</param>
		/// <param name="r_minus">ZERO_ZIr_Rminus</param>
		/// <param name="R_plus">ZIr_R_+</param>
		/// <param name="R_minus">ZIr_R_-</param>
		/// <param name="a_ckar">IM_ZI_Aplus_Aminus</param>
		/// <param name="r_ckar">IM_ZI_Rplus_Rminus</param>
		/// <param name="sc_1">PHASE_ZIa_Aplus</param>
		/// <param name="sc_2">PHASE_ZIa_Aminus</param>
		/// <param name="sc_3">PHASE_ZIr_Rplus</param>
		/// <param name="sc_4">PHASE_ZIr_Rminus</param>
		/// <param name="active">on-line A025ЗИ30 : ZI_N_AS</param>
		/// <param name="reactive">on-line R025ЗИ30 : ZI_N_RS</param>
		private void CalcConductivity(Double a_plus, Double a_minus,
											Double A_plus, Double A_minus,
											Double r_plus, Double r_minus,
											Double R_plus, Double R_minus,
											Double a_ckar, Double r_ckar,
											Double sc_1, Double sc_2, Double  sc_3, Double sc_4,
											out Double active, out Double reactive)
		{
			// The computation is ksi = (P² − M²) / (2(p + m)) − (p − m) / 2, where p and m are the
			// zero readings. For example, with P = 3, M = 1, p = 1 and m = 1, ksi_a = 0.5·8/2 − 0
			// = 2. If p + m is 0, the result is infinity or NaN.
			Double ksi_a = 0.5 * (A_plus * A_plus - A_minus * A_minus)/(a_plus + a_minus) - 0.5 * (a_plus - a_minus);
			Double ksi_r = 0.5 * (R_plus * R_plus - R_minus * R_minus)/(r_plus + r_minus) - 0.5 * (r_plus - r_minus);
			
			// This step rotates the active and reactive ksi pair by the calibration phase. The
			// active part uses sc_4 (cos of the minus angle) and sc_1 (sin of the plus angle); the
			// reactive part uses sc_2 and sc_3.
			active  = a_ckar * (ksi_a * sc_4 - ksi_r * sc_1);
			reactive= r_ckar * (ksi_a * sc_2 + ksi_r * sc_3);
		}

		/// <summary>
        /// Уточнение матрицы двойных интервалов (ДИ)
		/// и расчет калибровочных коэффициентов аппаратуры ИК
		/// </summary>
		/// <param name="matrix">Матрица-многомерный массив значений данных</param>
		/// <param name="zero">Нулевое смещение выходного сигнала</param>
		/// <param name="k">Калибровочные коэффициенты</param>
		/// <param name="phi">Фазовый сдвиг выходного сигнала</param>
        /// <returns>Для каждого зонда true, если расчет коэффициентов выполнен успешно, иначе false</returns>
		private static Boolean[] Calibration5Matrix(Double[,] matrix, Double[,] zero, Double[,] k, Double[,] phi)
		{
			if (matrix == null) throw new ArgumentNullException("matrix");
			if (zero   == null) throw new ArgumentNullException("zero");
			if (k      == null) throw new ArgumentNullException("k");
			if (phi    == null) throw new ArgumentNullException("phi");

			Boolean[] quality = Enumerable.Repeat<Boolean>(true, probesCount).ToArray<Boolean>();
			for (Int32 probe = 0; probe < probesCount; probe++ )
			{
				// Row 15 holds the zero readings, with four columns per probe: A+, A−, R+ and R−.
				// Rows probe·3 through probe·3+2 hold that probe's three calibration measurements.
				zero[probe, 0] = matrix[15, probe * 4    ];
				zero[probe, 1] = matrix[15, probe * 4 + 1];
				zero[probe, 2] = matrix[15, probe * 4 + 2];
				zero[probe, 3] = matrix[15, probe * 4 + 3];
				quality[probe] &= phiK(matrix[probe * 3    , probe * 4], matrix[probe * 3    , probe * 4 + 1], matrix[probe * 3    , probe * 4 + 2], matrix[probe * 3    , probe * 4 + 3],
									   matrix[probe * 3 + 1, probe * 4], matrix[probe * 3 + 1, probe * 4 + 1], matrix[probe * 3 + 1, probe * 4 + 2], matrix[probe * 3 + 1, probe * 4 + 3],
									   matrix[probe * 3 + 2, probe * 4], matrix[probe * 3 + 2, probe * 4 + 1], matrix[probe * 3 + 2, probe * 4 + 2], matrix[probe * 3 + 2, probe * 4 + 3],
									   100, 100,
									   out phi[probe, 0], out phi[probe, 1], out k[probe, 0], out k[probe, 1]);
			}
			return quality;
		}

		/// <summary>
        /// Расчет калибровочных коэффициентов системы зонд-оборудование
		/// </summary>
		/// <param name="CAp">матрица-многомерный массив амплитудных данных в активной части из считанного файла</param>
		/// <param name="CAm">матрица-многомерный массив амплитудных данных в активной части из считанного файла</param>
		/// <param name="CRp">матрица-многомерный массив амплитудных данных в реактивной части из считанного файла</param>
		/// <param name="CRm">матрица-многомерный массив амплитудных данных в реактивной части из считанного файла</param>
		/// <param name="AAp">матрица-многомерный массив фазовых данных в активной части из считанного файла</param>
		/// <param name="AAm">матрица-многомерный массив фазовых данных в активной части из считанного файла</param>
		/// <param name="ARp">матрица-многомерный массив фазовых данных в реактивной части из считанного файла</param>
		/// <param name="ARm">матрица-многомерный массив фазовых данных в реактивной части из считанного файла</param>
		/// <param name="RAp">смещенные амплитудные данные измерений в активной части из считанного файла</param>
		/// <param name="RAm">смещенные амплитудные данные измерений в активной части из считанного файла</param>
		/// <param name="RRp">смещенные амплитудные данные измерений в реактивной части из считанного файла</param>
		/// <param name="RRm">смещенные амплитудные данные измерений в реактивной части из считанного файла</param>
		/// <param name="AValue">параметр для правильной работы вызываемых методов</param>
		/// <param name="RValue">параметр для правильной работы вызываемых методов</param>
		/// <param name="phiA">фазовый сдвиг выходного сигнала - активная часть</param>
		/// <param name="phiR">фазовый сдвиг выходного сигнала - реактивная часть</param>
		/// <param name="KA">калибровочный коэффициент - активная часть</param>
		/// <param name="KR">калибровочный коэффициент - реактивная часть</param>
        /// <returns>В случае успешно выполненных операций возвращает true, в противном случае false</returns>
		private static Boolean phiK(Double CAp, Double CAm,
									Double CRp, Double CRm,
									Double AAp, Double AAm,
									Double ARp, Double ARm,
									Double RAp, Double RAm,
									Double RRp, Double RRm,
									Double AValue, Double RValue,
									out Double phiA, out Double phiR,
									out Double KA, out Double KR)
		{
			KR   = KA   = phiR = phiA = 0.0;
			Double KAk  =  AAp  *  AAp  -  CAp *  CAp;
			Double KRk  =  ARp  *  ARp  -  CRp *  CRp;
			Double KAm  =  AAm  *  AAm  -  CAm *  CAm;
			Double KRm  =  ARm  *  ARm  -  CRm *  CRm;
			Double SAp  =  RAp  *  RAp  -  CAp *  CAp;
			Double SRp  =  RRp  *  RRp  -  CRp *  CRp;
			Double SAm  =  RAm  *  RAm  -  CAm *  CAm;
			Double SRm  =  RRm  *  RRm  -  CRm *  CRm;
			
			// Equal differences here would make the divisions below zero by zero, so the probe is
			// reported as failed and all outputs stay 0.
			if ((KAk != KAm) && (SRp != SRm))
            {
				Double cap2 = (CAp +  CAm) * 2.0 ;
 				Double crp2 = (CRp +  CRm) * 2.0 ;
                // Each squared difference is divided by 2(p + m) twice, which is the same
                // normalisation that CalcConductivity applies to measurements.
                Double d_large = (KAk - KAm) / cap2 * (KAk - KAm) / cap2;
                Double m_large = (KRk - KRm) / crp2 * (KRk - KRm) / crp2;
                Double s_large = (SAp - SAm) / cap2 * (SAp - SAm) / cap2;
                Double m_small = (SRp - SRm) / crp2 * (SRp - SRm) / crp2;
                Double M_       = (d_large) * (m_small) - (m_large) * (s_large);
				Double m_       =         M_/(m_small  - s_large);
				Double d_ =         M_/(d_large   - m_large);
				// Both m_ and d_ must be positive to take real square roots. If either is not, the
				// method returns false with KA, KR, phiA and phiR left at 0.
				if (m_ > 0.0 )
                {
					if (d_ > 0.0)
                    {
						// The signs of KA and KR follow the sign of KAk and SRm, because the
						// square root alone loses the sign.
						KA = ((KAk < 0.0)?-Math.Sqrt(m_):Math.Sqrt(m_));
						KR = ((SRm < 0.0 )?-Math.Sqrt(d_):Math.Sqrt(d_));
						// Atan2(x, 1.0) is the same as Atan(x), so the angle lies in (−π/2, π/2).
						phiA = Math.Atan2(KA/KR * (SAm - SAp)/(KAk - KAm), 1.0);
						phiR = Math.Atan2(KR/KA * (KRm - KRk)/(SRm - SRp), 1.0);
						KA = AValue/KA;
						KR = RValue/KR;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Отбор данных из строки для заполнения матрицы и углов
		/// </summary>
        /// <param name="matrixString">Строка, содержащая необходимые для матрицы и углов данные</param>
		/// <param name="matrix">Матрица значений данных. Заполняется данными из строки</param>
        /// <returns>В случае успешно выполненных операций возвращает true, в противном случае false</returns>
		private static Boolean parseMatrixString(String matrixString, Double[,] matrix)
		{
			// В файле данные "грязные". Мы делаем их чистыми.

				List<String> result = new List<String>(matrixString.Split(new Char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
				Boolean SimpleComment  = false;
				Boolean ComplexComment = false;
				Int32 i_ind_end;
				
				for (Int32 i = 0; i < result.Count; )
				{
					SimpleComment = false;
					Int32 ComplexCommentStart = result[i].IndexOf("/*");
	                Int32 ComplexCommentEnd   = result[i].IndexOf("*/" );
                    Int32 SimpleCommentStart  = result[i].IndexOf("//" );

					Debug.Assert(!(SimpleComment && ComplexComment), "!(SimpleComment && ComplexComment)");

					if (SimpleComment)
                    {
						Debug.Assert(false, "false");
						continue;
					}

					if (ComplexComment)
					{
						if (ComplexCommentEnd >= 0)
                        {
							i_ind_end = ComplexCommentEnd + 2;
							if (i_ind_end >= result[i].Length) 
								result[i] = null;
							else
								result[i] = result[i].Substring(i_ind_end, result[i].Length - i_ind_end);
							ComplexComment = false;
						}
                        else
						{
							result[i] = null;
						}
						
						if (String.IsNullOrEmpty(result[i]))
							++i;

						continue;
					}

					Int32 i_ind = -1;

					if (SimpleCommentStart >= 0 && ComplexCommentStart >= 0)
                    {
						Debug.Assert(SimpleCommentStart != ComplexCommentStart, "SCS != CCS");

						if (SimpleCommentStart < ComplexCommentStart)
                        {
							i_ind = SimpleCommentStart;
							SimpleComment = true;
						}
						else
						{
							i_ind = ComplexCommentStart;
							ComplexComment = true;
						}
					}
                    else
                    {
						if (SimpleCommentStart >= 0)
                        {
							i_ind = SimpleCommentStart;
							SimpleComment = true;
						}
                        else
                        {
							if (ComplexCommentStart >= 0)
                            {
								i_ind = ComplexCommentStart;
								ComplexComment = true;
							}
						}
					}
					
					if (i_ind >= 0)
					{
						if (SimpleComment)
						{
							result[i] = result[i].Substring(0, i_ind);
							SimpleComment = false;
							++i;
						}
						else if (ComplexCommentEnd > i_ind && ComplexCommentEnd + 2 <= result[i].Length)
						{
							String s = result[i];
							result[i] = s.Substring(0, i_ind) + s.Substring(ComplexCommentEnd + 2);
							ComplexComment = false;
						}
						else
						{
							result[i] = result[i].Substring(0, i_ind);
							++i;
						}
					}
					else
                    {
						++i;
                    }
				}

				List<String> nonEmptyLines = new List<String>();
				foreach (String s in result)
				{
					if (String.IsNullOrEmpty(s))
						continue;
					if (s.Trim().Length == 0 )
						continue;

					nonEmptyLines.Add(s);
				}

				String[] mtr_str = nonEmptyLines.ToArray();
				// Exactly 16 rows of 20 numbers are required; any other count rejects the whole
				// matrix, and the stored matrix is left unchanged.
				if (mtr_str.Length != matrixRows) return false;
				// проверяем число столбцов
				Double[,] newMatrix = new Double[matrixRows, matrixCols];
				for (Int32 i_row = 0; i_row < matrixRows; ++i_row)
				{
					// A null separator splits on any whitespace, so tabs and runs of spaces are
					// treated alike.
					String[] var = mtr_str[i_row].Split((Char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (var.Length != matrixCols) return false;
					for (Int32 i_col = 0; i_col < matrixCols; ++i_col)
					{
						Double r;
						if (Double.TryParse(var[i_col], NumberStyles.Any, NFI, out r))
						{
							newMatrix[i_row, i_col] = r;
						}
						else return false;
					}
				}
				// Parsing goes into a temporary matrix first, so a failure partway through never
				// leaves the live matrix half-updated.
				Array.Copy(newMatrix, matrix, matrixRows * matrixCols);
                return true;
		}

		/// <summary>
		/// Восстановление значения калибровочного коэффициента
		/// из XML-файла
		/// </summary>
		/// <param name="Source">Калиброчный файл</param>
		/// <returns>Если операция выполнена успешно, то true, иначе false </returns>
		public Boolean RestoreCalibrationSource(XmlElement Source)
		{
			// A missing Matrix element keeps the previous matrix (all zeros on first load), and
			// the calibration is then still computed from that matrix.
			XmlElement item = Source["Matrix"];
			if (item != null)
			{
			    if (parseMatrixString(item.InnerText, matrix) == false)
			        return false;
			}

		    item = Source["Coeffs"];
		    if (item != null)
		    {
		        if (RestoreCoeffs(item) == false)
		            return false;
		    }
		    
			item = Source["ZeroOffset"];
			if (item != null)
			{
				// When ZeroOffset is absent, the in-memory offsets keep their current values
				// instead of being reset.
				zeroOffsets.RestoreFromXml(item);
			}
			return true;
		}

        /// <summary>
        /// Восстановление изменяемых системых коэффициентов из
        /// XML-файла
        /// </summary>
        /// <param name="Source">Калиброчный файл</param>
        /// <returns>В случае успешно выполненных операций возвращает true, в противном случае false</returns>
		public Boolean RestoreCoeffs(XmlElement Source)
		{
			// Each attribute name must equal a private instance field name, because SetCoeff looks
			// fields up by reflection. A missing field makes GetField return null, which gives a
			// NullReferenceException rather than the caught InvalidOperationException.
			try
			{
				RestoreCoeff(Source, "ZERO_ZI_03_Am");
				RestoreCoeff(Source, "ZERO_ZI_03_Ap");
				RestoreCoeff(Source, "ZERO_ZI_03_Rm");
				RestoreCoeff(Source, "ZERO_ZI_03_Rp");
				RestoreCoeff(Source, "ZERO_ZI_05_Am");
				RestoreCoeff(Source, "ZERO_ZI_05_Ap");
				RestoreCoeff(Source, "ZERO_ZI_05_Rm");
				RestoreCoeff(Source, "ZERO_ZI_05_Rp");
				RestoreCoeff(Source, "ZERO_ZI_085_Am");
				RestoreCoeff(Source, "ZERO_ZI_085_Ap");
				RestoreCoeff(Source, "ZERO_ZI_085_Rm");
				RestoreCoeff(Source, "ZERO_ZI_085_Rp");
				RestoreCoeff(Source, "ZERO_ZI_126_Am");
				RestoreCoeff(Source, "ZERO_ZI_126_Ap");
				RestoreCoeff(Source, "ZERO_ZI_126_Rm");
				RestoreCoeff(Source, "ZERO_ZI_126_Rp");
				RestoreCoeff(Source, "ZERO_ZI_205_Am");
				RestoreCoeff(Source, "ZERO_ZI_205_Ap");
				RestoreCoeff(Source, "ZERO_ZI_205_Rm");
				RestoreCoeff(Source, "ZERO_ZI_205_Rp");
				RestoreCoeff(Source, "PHASE_ZI_03_Am");
				RestoreCoeff(Source, "PHASE_ZI_03_Ap");
				RestoreCoeff(Source, "PHASE_ZI_03_Rm");
				RestoreCoeff(Source, "PHASE_ZI_03_Rp");
				RestoreCoeff(Source, "PHASE_ZI_05_Am");
				RestoreCoeff(Source, "PHASE_ZI_05_Ap");
				RestoreCoeff(Source, "PHASE_ZI_05_Rm");
				RestoreCoeff(Source, "PHASE_ZI_05_Rp");
				RestoreCoeff(Source, "PHASE_ZI_085_Am");
				RestoreCoeff(Source, "PHASE_ZI_085_Ap");
				RestoreCoeff(Source, "PHASE_ZI_085_Rm");
				RestoreCoeff(Source, "PHASE_ZI_085_Rp");
				RestoreCoeff(Source, "PHASE_ZI_126_Am");
				RestoreCoeff(Source, "PHASE_ZI_126_Ap");
				RestoreCoeff(Source, "PHASE_ZI_126_Rm");
				RestoreCoeff(Source, "PHASE_ZI_126_Rp");
				RestoreCoeff(Source, "PHASE_ZI_205_Am");
				RestoreCoeff(Source, "PHASE_ZI_205_Ap");
				RestoreCoeff(Source, "PHASE_ZI_205_Rm");
				RestoreCoeff(Source, "PHASE_ZI_205_Rp");
				RestoreCoeff(Source, "IM_ZI_03_A");
				RestoreCoeff(Source, "IM_ZI_03_R");
				RestoreCoeff(Source, "IM_ZI_05_A");
				RestoreCoeff(Source, "IM_ZI_05_R");
				RestoreCoeff(Source, "IM_ZI_085_A");
				RestoreCoeff(Source, "IM_ZI_085_R");
				RestoreCoeff(Source, "IM_ZI_126_A");
				RestoreCoeff(Source, "IM_ZI_126_R");
				RestoreCoeff(Source, "IM_ZI_205_A");
				RestoreCoeff(Source, "IM_ZI_205_R");
			}
			catch (System.InvalidOperationException)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The value is boxed as a Double, so the target field must be of type Double.
		/// </summary>
		private void SetCoeff(String name, Double value)
		{
			GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					 .SetValue(this, value);
		}

		private void RestoreCoeff(XmlElement Source, String name)
		{
			Double value;
			XmlAttribute attr = Source.Attributes[name];
			// An attribute that is missing or not parsable leaves the field at its current value,
			// which is NaN before the first load.
			if (attr == null) return;
			if (Double.TryParse(attr.Value, NumberStyles.Float, NFI, out value) == false)
				return;
			SetCoeff(name, value);
		}
	}
}
