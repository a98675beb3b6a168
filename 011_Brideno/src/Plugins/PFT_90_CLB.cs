using Brideno.Core;
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins {
  /// <summary>
  /// Калибровка по температуре и облучённости
  /// </summary>
  public class PFT_90_CLB {

    string chpref;
    string temp_ch;

	List<PFT_CLB_Frame> frames;

    decimal[] temps; // Список температур
    decimal[] rads; // Список облученностей
    private int rad_count; // Количество облученностей
    private Dictionary<decimal, double> res_temp; // Значение Res для каждой температуры
	private Dictionary<decimal, Dictionary<decimal, double[]>> res_rads;  // Значения Res  для каждой облученности

    /// <summary>
    /// Калибровка по умолчанию
    /// </summary>
    public static PFT_90_CLB GetDefaultCLB() {
      return (new PFT_90_CLB(new decimal[0], new decimal[0], 0));
    }

    public string ChPref {
      get { return (chpref); }
      set { chpref = value; }
    }

    /// <summary>
    /// Какоо канала температурничать
    /// </summary>
    public string TempCh {
      get { return (temp_ch); }
      set { temp_ch = value; }
    }

    /// <summary>
    /// Список зарегистрированных кадров
    /// </summary>
	public List<PFT_CLB_Frame> Frames {
		get { return (frames); }
		set { frames = value; }
	} 
    
    /// <summary>
    /// Список температур
    /// </summary>
    public decimal[] Temps {
      get { return (temps); }
      set { temps = value; }
    }

    /// <summary>
    /// Список облученностей
    /// </summary>
    public decimal[] Rads {
      get { return (rads); }
      set { rads = value; }
    }

    /// <summary>
    /// Количество облученностей
    /// </summary>
    public int RadCount {
      get { return (rad_count); }
      set { rad_count = value; }
    }

    /// <summary>
    /// Значение Res для каждой температуры.
	/// Key - температура
    /// </summary>
	public Dictionary<decimal, double> ResTemp {
		get { return (res_temp); }
		set { res_temp = value; }
	}

	/// <summary>
	/// Значения Res  для каждой облученности.
	/// Key1 - температура
	/// Key2 - облученность
	/// Value[] - номер кадра, Res1, Res2
	/// </summary>
	public Dictionary<decimal, Dictionary<decimal, double[]>> ResRads {
		get { return (res_rads); }
		set { res_rads = value; }
	} 

	/// <summary>
	/// Конструктор
	/// </summary>
	public PFT_90_CLB(decimal[] temps, decimal[] rads, int radCount) {
		this.Temps = temps;
		this.rads = rads;
		this.rad_count = radCount;

		this.frames = new List<PFT_CLB_Frame>();
		this.res_temp = new Dictionary<decimal, double>();
		this.res_rads = new Dictionary<decimal, Dictionary<decimal, double[]>>();
	}
    
    /// <summary>
    /// Регистрация кадра
    /// </summary>
    public void AddFrame(RegistredData data) {
	    PFT_CLB_Frame frame = new PFT_CLB_Frame();
        frame.Brightness = data.Averages;
        frame.CH = chpref;
        frame.Tmp = data.Tmp;
        frame.Rad = data.Radiance;

        for(int i = 0; i < frame.Brightness.Count; i++) {
            // Non-positive brightness values are raised to 1, so later division and square-root
            // steps on this data never see zero or negative samples. The frame's Brightness list
            // is changed in place.
            if(frame.Brightness[i] <= 0) frame.Brightness[i] = 1;
        }

        ThreadSafeList.Add(frame, frames);
    }
    
	/// <summary>
	/// Сохранение среднего кадра
	/// </summary>
	public void SaveAvgFrame(decimal CurT, decimal CurR) {
		// Построить средний кадр
		PFT_CLB_Frame avg = PFT_CLB_Frame.GetAvgFrame(frames);
		// The file name is built from the channel prefix, temperature and irradiance, for example
		// prefix "A", T=25, R=3 gives user/clb/A_T25_R3_avg-960x320.clb. IsComplited must build
		// the same name to find this file.
		avg.Save(@"" + Path.Combine("user/clb", chpref + "_T" + CurT + "_R" + CurR) + "_avg" + Ext);

		// The registered frames are cleared only after the averaged frame is saved, so the next
		// temperature and irradiance pair starts from an empty list.
		frames.Clear();   
	}

    /// <summary>
    /// Проверка калибровки-завершена
    /// </summary>
    public bool Complited {
      get {
        // Only the first temperature and the first irradiance are checked. Empty Temps or Rads
        // arrays, as made by GetDefaultCLB, give false.
        if(Temps.Length == 0 || Rads.Length == 0) return(false);
        return(IsComplited(Temps[0], Rads[0])); // Проверим только первую температуру первую облученность  
      }
    }

    /// <summary>
    /// Проверка калибровки, получен ли кадр на опред. температуре и облученности
    /// </summary>
	public bool IsComplited(decimal t, decimal r) {
		// This name must match the one SaveAvgFrame builds, character for character, or a saved
		// frame is reported as missing.
		if(!File.Exists(@"" + Path.Combine("user/clb", chpref + "_T" + t + "_R" + r) + "_avg" + Ext)) {
			return (false);
		} else { return(true); }
    } 
    
    /// <summary>
    /// Сброс калибровки
    /// </summary>
    public void Reset() {
      // Only the Res tables are cleared. Registered frames and saved files are left as they are.
      res_temp.Clear();
      res_rads.Clear();
    }

    static public string Ext {
      get { return ("-960x320.clb"); }
    }

    #region Load/Save

    /// <summary>
    /// Сохранить регистрицонные кадры в файл
    /// </summary>
    public void SaveToFile(string fileName) {
      using(StreamWriter sw = new StreamWriter(fileName)) {
        sw.WriteLine(chpref);

        // Записать кадры температур
		if(ResRads == null) ResRads = new Dictionary<decimal, Dictionary<decimal, double[]>>();  // Реконструировать
		// The loops stop one short of each array's length, so the last temperature and the last
		// irradiance are not read.
		for(int i = 0; i < temps.Length - 1; i++) {
			for(int j = 0; j < rads.Length - 1; j++) {
				// Считать средний кадр
				PFT_CLB_Frame PFT_CLB_Frame = new PFT_CLB_Frame();
				PFT_CLB_Frame.Read(@"user/clb/" + chpref + "_T" + temps[i] + "_R" + rads[j] + "_avg" + Ext);
				Frames.Add(PFT_CLB_Frame);  
			}
		}

        // Записать кадры температур
        sw.WriteLine(temps.Length);
        for(int i = 0; i < temps.Length; i++) {
          sw.WriteLine(@"" + Path.Combine("user/clb", chpref + "_T" + temps[i]) + "_R0-Res" + Ext);
        }
        // Записать кадры облучённостей
        sw.WriteLine(rads.Length);
        for(int i = 0; i < rads.Length; i++) {
          sw.WriteLine(@"" + Path.Combine("user/clb", chpref + "_R" + rads[i]) + "_T0-Res" + Ext);
        }
      }
    }

    /// <summary>
    /// Считать регистрационные кадры из файла
    /// </summary>
    public void ReadFromFile(string fileName) {
      using(StreamReader sr = new StreamReader(fileName)) {
        chpref = sr.ReadLine();
        // Считать кадры температур
        int temp_count = int.Parse(sr.ReadLine());
        for(int i = 0; i < temp_count; i++) {
          PFT_CLB_Frame frame = new PFT_CLB_Frame();
          frame.Read(sr.ReadLine());
          // Frames are appended to the current list and not replaced, so loading twice doubles the
          // entries.
          Frames.Add(frame);
        }
        // Считать кадры облучённоcтей
        int rad_count = int.Parse(sr.ReadLine());
        for(int i = 0; i < rad_count; i++) {
          PFT_CLB_Frame frame = new PFT_CLB_Frame();
          frame.Read(sr.ReadLine());
          Frames.Add(frame);
        }
      }
    }
    #endregion

    private class TempInterval {
    	private double k;
    	private decimal tk;
    	
    	public double K {
    		get { return k; }
    		set { k = value; }
    	}
    	
    	private decimal t1;

    	public decimal T1 {
    		get { return t1; }
    		set { t1 = value; }
    	}
    	
    	private decimal t2;

    	public decimal T2 {
    		get { return t2; }
    		set { t2 = value; }
    	}
    	
    	
    	public decimal Tk {
    		// Tk is always the midpoint of T1 and T2. Values written through the setter are never
    		// read back.
    		get { return (T1+T2)/2; }
    		set { tk = value; }
    	}
    	
    	#region Methods
    	
    	public bool OK {
    		get {
    			// True once two different bracketing keys have been set.
    			return(T1 != T2);    			
    		}
    	}
    	
    	#endregion
    }
    
    #region Temperature
    
    /// <summary>
    /// Вычисляет температуру по коэффициентам
    /// </summary>
    private TempInterval FindInterval(double a) {
        TempInterval z = new TempInterval();
        List<decimal> keys = new List<decimal>(res_temp.Keys);
        List<double> values = new List<double>(res_temp.Values);
        
        int i=0;
        bool failed = true;
        bool found = false;
        // The scan runs over adjacent pairs of Res values, in the dictionary's enumeration order.
        // A pair that brackets a, with the lower value at or below a and the higher at or above,
        // is accepted only after a pair lying wholly above a has been seen.
        while((i+1) < values.Count && !found) {
            if(values[i] > a && values[i+1] > a && failed) {
                failed = false;
                found = false;
            }
            if(!failed) {
                if(values[i] <= a && values[i+1] >= a)  {
                    failed = true;
                    found = true;
                }
            }
            // With fewer than two Res values the loop never runs, and T1 and T2 stay 0.
            if(found && keys.Count > i+1) {                
                z.T1 = keys[i];
                z.T2 = keys[i+1];
            }
            i++;
        }
        return(z);
    }
    
    #endregion Temperature
    
    #region Radiance
        
    /// <summary>
    /// Вычисляет температуру по коэффициентам
    /// </summary>
    public double[] Calc(double[] r, double t) {
        PFT_90_CLB.TempInterval r_t = FindInterval(t);
        if(!r_t.OK)
        {
             Console.WriteLine("FindInterval");
             return new double[0];
        }
            
        // This throws KeyNotFoundException when T1 is not a key of ResRads.
        Dictionary<decimal, double[]> rds = res_rads[r_t.T1];
        
        double sp = 0;  int n = 0;            
        foreach(var el in rds) {
            // r is indexed in step with the entries of rds, so r must hold at least as many values
            // as rds has entries.
            if(r[n] == 0) { n++; continue; }
            // Value[0] is used as an irradiance index and must be at least 1, because the index
            // Value[0]-1 is also read.
            double k = (el.Value[2] - el.Value[1]) / (double)(rads[(int)(el.Value[0])]-rads[(int)(el.Value[0]-1)]);
            // A zero slope is replaced by 10, so a zero slope is never passed on to the norm.
            if(k == 0) k = 10;
            
            // Вычисляем норму
            sp += ( r[n] / Math.Pow(el.Value[1] + k*(double)(rads[(int)(el.Value[0]-1)]-rads[0]), 0.5) );  // Норма знаменателя
            n++;
                        
        }
        
        PFT_90_CLB.TempInterval r_r = FindInterval(sp);
        if(!r_r.OK)
        {
             Console.WriteLine("r_r");
             return new double[5];
        }
        
        // The result is the midpoint of the bracketing keys. For example, keys 20 and 30 give 25,
        // and that value is copied into all five elements.
        sp = ( (double)r_r.T1 + (double)r_r.T2) / 2;  // Сразу получаем спектральную яркость из радиации

        double[] br = new double[5];
        for(int i=0;i<br.Length;i++)
        	br[i]=sp;
        
        return(br);
    }
    
    #endregion Radiance
    
    #region Help
    
    /// <summary>
    /// Находит на полынома коридоре ближайший температурный коридор
    /// </summary>
    private double FindTempIndex(double a, int b, PFT_90_CLB.TempInterval c) {
        List<decimal> keys = new List<decimal>(res_temp.Keys);
        List<double> values = new List<double>(res_temp.Values);
        int i=0;
        int j=0;  
    	while(i+1 < keys.Count) {

    		if(c.T1!=0) {
    			if(c.T1 != keys[i+j]) {
    				j++;
    				continue;
    			}
    			else {
    				b=i+j;
    				break;
    			}
    		}
    		// Here a temperature key is compared with an irradiance value at the same index, so
    		// rads must hold at least as many entries as i reaches.
    		if(keys[i]==rads[i] && values[i] == a) {
    			b=i;
    			break;
    		}
            if(i+1 != keys.Count-1) {
                if((values[i] > a && values[i+1] > a) || 
                    (values[i] < a && values[i+1] < a)) {
                    i++;
                    continue;
                }
            }
            b=i;
    		break;
    	}    	    	
    	return b;    	    	
    }
    
    #endregion Help
  }
}
