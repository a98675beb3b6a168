/*
 * Runs a serial-connected registrator through the Registrator overrides: Connect opens the port
 * named in parameter pool entry 8 and polls until the device answers, PriborTest and Exchange then
 * read curves and range values into __ctx.Prm while updating a form or the loadNshow progress, and
 * Close writes working parameters and ADC settings before closing the port. The port, rdr and wrt
 * fields are shared by all of these. Exchange reopens the port object that Connect created, so
 * Connect must have run first. PriborTest calls Connect itself and, once connected, ends with
 * Close in a finally block.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.IO.Ports;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Registrators
{
  public class ECNRegistrator : Registrator
  {
    #region Свойства

    /// <summary>
    /// Constant true for this registrator, independent of any connection state.
    /// </summary>
    public override bool DepthSetAtStart
    {
      get { return true; }
    }

    #endregion

    // Поля
    SerialPort port;
    /// <summary>
    /// The reader and writer wrap the port's BaseStream and are rebuilt by both Connect and
    /// Exchange; Close writes through wrt, so it relies on one of them having run.
    /// </summary>
    BinaryReader rdr;
    BinaryWriter wrt;

    // Выбранный пользователем режим
    int chanBoundsUserSelect = 0;
    // Границы диапазонов. Сжатый и реальный режим, установленные пользователем
    // битовую схему с диапазонами см. в VisualParameters
    int chanBoundsReal = 1;

    /// <summary>
    /// Created on the first PriborTest call and reused afterwards; each stage runs through its
    /// AsyncWorker with a caption and a numeric argument.
    /// </summary>
    Dialogs.Registrators.ECNTestForm testForm = null;

    /// <summary>
    /// Connects, reads the working parameters, switches the device bounds to chanBoundsReal if they
    /// differ, then reads either the envelope curve (when caverns exist) or the test currents in
    /// chunks of up to 32 points. A point-count mismatch empties GAMMAK. Once connected, the port
    /// is always closed through Close.
    /// </summary>
    public override void PriborTest(object param)
    {
      // Создаем форму
      if (testForm == null)
        testForm = new Dialogs.Registrators.ECNTestForm();

      // Читаем настройки из телефона в prm
      ushort prmMask;
      // True when the parameters have no meter; passed on to PrepareForRead and
      // ReadCharacteristic.
      bool isNotDelta = !__ctx.Prm.HasMeter;
      // In this driver mode the results are zeroed and the method returns before the port is
      // touched, so neither Connect nor Close runs.
      if (PriborCoordinator.PriborDriver == "Подготовка")
      {
        // просто обнуляем результат
        __ctx.Prm.SummTok = 0;
        __ctx.Prm.GAMMAKX.Values = new double[] { 0D };
        return;
      }
      try
      {
        // Only the connection is guarded here, because the finally with Close is not yet entered;
        // on failure the port is closed directly and the same exception is rethrown.
        testForm.AsyncWorker("Подготовка", 5, () => { Connect(PriborConfig.Default, param); });
      }
      catch (Exception)
      {
        if (port != null)
          port.Close();
        throw;
      }
      // Filled through the out parameter of ReadWorkingParams; a write is issued only if it
      // differs from chanBoundsReal, which is 1.
      ushort devBoundsReal = 0;
      try
      {
        // The returned mask is reused both by WriteWorkingParams and by every ReadCharacteristic
        // call below.
        prmMask = testForm.AsyncWorker("Чтение параметров регистратора", 10, () =>
            ReadWorkingParams(__ctx.Prm.HasMeter, chanBoundsUserSelect, out devBoundsReal));

        // Изменяем режим регистратора по необходимости
        if (devBoundsReal != chanBoundsReal)
          testForm.AsyncWorker("Установка режима регистратора", 5,
            () => WriteWorkingParams(prmMask, chanBoundsReal));

        #region Чтение данных
        // Если есть каверны - Габаритная кривая, иначе - Тестовые токи
        if (__ctx.Prm.Cavern.Length > 0)
        {
          // Читаем габаритную кривую
          // Задание на чтение формируем в объекте prm
          // запрошенное устройством кол-во точек (изменяем prm)
          ushort zondCount = 0, phantDepth = 0, pointCount = 0;
          // PrepareForRead supplies zondCount, the number of points still to fetch, and
          // pointCount, the total expected for the completeness check.
          testForm.AsyncWorker("Подготовка к чтению габаритной кривой", 5,
            () => PrepareForRead("Габаритная кривая", isNotDelta, __ctx.GlobalParams.StepIntegral,
              out zondCount, out pointCount, out phantDepth));
          ushort realCount = 0;
          // Reads in chunks of at most 32: for 70 points the chunks are 32, 32 and 6, and
          // realCount ends at 70.
          while (zondCount > 0)
          {
            ushort count = Math.Min((ushort)32, zondCount);
            // The numeric argument scales with the chunk: 5000 for a full 32-point chunk, and 937
            // for 6 points after integer division.
            testForm.AsyncWorker("Чтение габаритной кривой", 1000 * 5 * count / 32, () =>
              ReadCharacteristic("Габаритная кривая", prmMask,
                count, zondCount, isNotDelta, __ctx.GetCurRange().GeophZond, __ctx.Prm));
            zondCount -= count;
            realCount += count;
          }
          // A partial read is not kept: GAMMAK is replaced by an empty array.
          if (realCount != pointCount)
            __ctx.Prm.GAMMAK.Values = new double[0];
        }
        else
        {
          // Читаем тестовые токи
          // Задание на чтение формируем в объекте prm
          // запрошенное устройством кол-во точек (изменяем prm)
          ushort zondCount = 0, phantDepth = 0, pointCount = 0;
          testForm.AsyncWorker("Подготовка к чтению тестовых токов", 5,
            () => PrepareForRead("Тестовые токи", isNotDelta,
            __ctx.GlobalParams.StepIntegral,
            out zondCount, out pointCount, out phantDepth));
          ushort realCount = 0;
          while (zondCount > 0)
          {
            ushort count = Math.Min((ushort)32, zondCount);
            testForm.AsyncWorker("Чтение тестовых токов", 1000 * 5 * count / 32, () =>
              ReadCharacteristic("Тестовые токи", prmMask, count, zondCount, isNotDelta,
                __ctx.GetCurRange().GeophZond, __ctx.Prm));
            zondCount -= count;
            realCount += count;
          }
          // The test-current branch clears the same GAMMAK values on a count mismatch.
          if (realCount != pointCount)
            __ctx.Prm.GAMMAK.Values = new double[0];
        }
        #endregion
      }
      finally
      {
        // Runs even when a read throws, so the device is set back and the port closed.
        Close(param);
      }
    }

    /// <summary>
    /// Casts pool entry 8 to ECNParams and opens that port with the configured baud rate and no
    /// parity, then makes up to 25 attempts: send one byte, read a 16-bit reply and stop on the
    /// expected value. Each failed attempt waits 400 ms, so a silent device costs about 25 × (1000
    /// + 400) ms, roughly 35 s, before the last TimeoutException is rethrown. A wrong reply on the
    /// last attempt ends the loop without an exception.
    /// </summary>
    public override void Connect(PriborConfig config, object param)
    {
      // Инициализируем параметры телефона
      ECNParams ecnPrm = (ECNParams)(ParametersPool.GetParameter(8));
      // Из параметров задаем нужный порт
      port = new SerialPort(ecnPrm.PortName, config.BaudRate, Parity.None);
      port.Open();
      {
        // Encoding and the 1000 ms read timeout are applied after Open and before the first read.
        port.Encoding = System.Text.Encoding.ASCII;
        port.ReadTimeout = 1000;
        rdr = new BinaryReader(port.BaseStream);
        wrt = new BinaryWriter(port.BaseStream);
        // Reuses the shared frmECNTestDlg when one exists, otherwise builds a new form for the
        // status text.
        Dialogs.Registrators.ECNTestForm form =
          Brideno.Dialogs.Registrators.ECNTestForm.frmECNTestDlg == null
          ? new Dialogs.Registrators.ECNTestForm()
          : Brideno.Dialogs.Registrators.ECNTestForm.frmECNTestDlg;
        form.devFound = "";
        form.Invalidate();
        // Инициализируем параметры телефона
        for (int i = 0; i < 25; i++)
        {
          // Drops leftover bytes so a late reply from an earlier attempt is not read as the answer
          // to this one.
          port.DiscardInBuffer();
          // Кадр запуска
          byte[] framePack = new byte[1] { 0xC4 };
          wrt.Write(framePack);
          // With ReadTimeout at 1000 ms, a silent device makes ReadUInt16 throw TimeoutException,
          // which is retried until the last attempt.
          ushort result = 0;
          try
          {
            // BinaryReader reads two bytes little-endian; the expected reply has equal bytes, so
            // byte order does not affect the match.
            result = rdr.ReadUInt16();
          }
          catch (TimeoutException)
          {
            if (i == 24)
              throw;
          }
          // After a caught timeout result is still 0, so it fails this test and the loop pauses
          // and retries.
          if (result == 0xD2D2)
          {
            form.devFound = "Регистратор\nподключен";
            form.Invalidate();
            break;
          }
          // Пауза 
          Thread.Sleep(400);
          // Appends one dot per failed attempt as visible progress.
          form.devFound = String.Concat(form.devFound, ".");
          form.Invalidate();
        }
      }
    }

    /// <summary>
    /// Casts param to loadNshow, reopens the existing port, sends the synchronization frame and
    /// then runs five steps in a fixed order: envelope curve, range values, then IK1, IK2 and IK3.
    /// The progress moves to 20 after synchronization and from 20 to 35 within each step. The
    /// working-parameters frame in the finally block is written even if a step throws; the port
    /// stays open afterwards.
    /// </summary>
    public override void Exchange(object param)
    {
      ECNParams ecnPrm = (ECNParams)(ParametersPool.GetParameter(8));
      loadNshow lsw = (loadNshow)param;
      port.Open();
      {
        port.Encoding = System.Text.Encoding.ASCII;
        port.ReadTimeout = 1000;
        rdr = new BinaryReader(port.BaseStream);
        wrt = new BinaryWriter(port.BaseStream);
        Dialogs.Registrators.ECNTestForm form =
          Brideno.Dialogs.Registrators.ECNTestForm.frmECNTestDlg == null
          ? new Dialogs.Registrators.ECNTestForm()
          : Brideno.Dialogs.Registrators.ECNTestForm.frmECNTestDlg;
        form.devFound = "";
        form.Invalidate();
        port.DiscardInBuffer();
        //Отправляем кадр на синхронизацию.
        lsw.SetCator(0);
        wrt.Write(DiplomatInC.GetSynchroFrame());
        // Two 16-bit words are read and only the second is compared; a missing reply throws
        // TimeoutException here, outside the try, so the closing frame is not written in that
        // case.
        ushort result = rdr.ReadUInt16();
        result = rdr.ReadUInt16();
        if (result == 0x8c69)
          lsw.SetCator(20);
        Device_Parameters devPrm = __ctx.Prm;
        // Протокол регистрации
        logger.Info("Протокол регистрации");
        try
        {
          // Steps 1 to 5 run strictly in sequence through the switch; an exception in any step
          // skips the rest.
          for (int step = 1; step < 6; step++)
          {
            switch (step)
            {
              case 1:
                {
                  ushort zondCount = 0, phantDepth = 0, pointCount = 0;
                  form.devFound = "Чтение габаритной кривой";
                  form.Invalidate();
                  PrepareForRead("Габаритная кривая", !__ctx.Prm.HasMeter,
                    __ctx.GlobalParams.StepIntegral, out zondCount,
                    out pointCount, out phantDepth);
                  ushort realCount = 0;
                  while (zondCount > 0)
                  {
                    // Exchange reads in chunks of 19 points, not the 32 used by PriborTest.
                    ushort count = Math.Min((ushort)19, zondCount);
                    // A fixed mask literal is passed here instead of one read from the device;
                    // step 5 passes a different one.
                    ReadCharacteristic("Габаритная кривая", 255112, count, zondCount,
                      true, __ctx.GetCurRange().GeophZond, devPrm);
                    zondCount -= count;
                    realCount += count;
                    // Integer progress: with pointCount 40 the chunks give 20+285/40 = 27,
                    // 20+570/40 = 34 and 20+600/40 = 35.
                    ushort position = (ushort)(20 + (realCount * 15)/pointCount);
                    lsw.SetCator(position);
                  }
                  if (realCount != pointCount)
                    __ctx.Prm.GAMMAK.Values = new double[0];

                  break;
                }
              case 2:
                {
                  form.devFound = "Чтение рангоутов";
                  form.Invalidate();
                  // The row receives the two thresholds after all range values have been read and
                  // converted.
                  DataSet.KoefsRow Koefs_rw = __ctx.GetRangeConstants();
                  ushort rngCounter = 0;
                  // Рабочий пороговый телефон
                  UInt16 phantomThreshold = ModBusConversions.SignedFloat2Short(0.3f);
                  // Пороговый телефон сигнализации
                  UInt16 alarmThreshold = ModBusConversions.SignedFloat2Short(0.45f);
                  // Converting back from the 16-bit form means the stored thresholds are the
                  // encoded values, not the raw 0.3 and 0.45.
                  float WorkingThr = ModBusConversions.Short2SignedFloat(phantomThreshold);
                  float AlarmThr = ModBusConversions.Short2SignedFloat(alarmThreshold);
                  // Five values are read with the same thresholds and stored in Koefs_[0..4, 0];
                  // progress goes 23, 26, 29, 32, 35.
                  while (rngCounter < 5)
                  {
                    UInt16 readRange = GoGetRangeValueInC(phantomThreshold,
                          alarmThreshold, 346);
                    Koefs_[rngCounter, 0] = ModBusConversions.Short2SignedFloat(readRange);
                    rngCounter++;
                    ushort position = (ushort)(20 + (rngCounter * 15) / 5);
                    lsw.SetCator(position);
                  }
                  // Runs only after all five raw values are in Koefs_.
                  PrimaryConvertRange();
                  // Заносим ПТ обоих каналов
                  Koefs_rw.PhantomThreshold = WorkingThr;
                  Koefs_rw.AlarmPhantomThreshold = AlarmThr;
                  break;
                }
              case 3:
                {
                  ushort zondCount = 0, phantDepth = 0, pointCount = 0;
                  form.devFound = "Чтение ИК1";
                  form.Invalidate();
                  PrepareForRead("Инклинометрическая кривая1", !__ctx.Prm.HasMeter,
                    __ctx.GlobalParams.StepIntegral, out zondCount,
                    out pointCount, out phantDepth);
                  ushort realCount = 0;
                  while (zondCount > 0)
                  {
                    ushort count = Math.Min((ushort)19, zondCount);
                    ReadCharacteristic("Инклинометрическая кривая1", 255112, count, zondCount,
                      true, __ctx.GetCurRange().GeophZond, __ctx.Prm);
                    zondCount -= count;
                    realCount += count;
                    ushort position = (ushort)(20 + (realCount * 15) / pointCount);
                    lsw.SetCator(position);
                  }
                  if (realCount != pointCount)
                  {
                    // IKRange is shared by the three inclinometer curves, so a mismatch in any of
                    // IK1, IK2 or IK3 empties it.
                    __ctx.Prm.IK1.Values = new double[0];
                    __ctx.Prm.IKRange = new int[0];
                  }
                  break;
                }
              case 4:
                {
                  ushort zondCount = 0, phantDepth = 0, pointCount = 0;
                  form.devFound = "Чтение ИК2";
                  form.Invalidate();
                  PrepareForRead("Инклинометрическая кривая2", !__ctx.Prm.HasMeter,
                    __ctx.GlobalParams.StepIntegral, out zondCount,
                    out pointCount, out phantDepth);
                  ushort realCount = 0;
                  while (zondCount > 0)
                  {
                    ushort count = Math.Min((ushort)19, zondCount);
                    ReadCharacteristic("Инклинометрическая кривая2", 255112, count, zondCount,
                      true, __ctx.GetCurRange().GeophZond, __ctx.Prm);
                    zondCount -= count;
                    realCount += count;
                    ushort position = (ushort)(20 + (realCount * 15) / pointCount);
                    lsw.SetCator(position);
                  }
                  if (realCount != pointCount)
                  {
                    __ctx.Prm.IK2.Values = new double[0];
                    __ctx.Prm.IKRange = new int[0];
                  }
                  break;
                }
              case 5:
                {
                  ushort zondCount = 0, phantDepth = 0, pointCount = 0;
                  form.devFound = "Чтение ИК3";
                  form.Invalidate();
                  PrepareForRead("Инклинометрическая кривая3", !__ctx.Prm.HasMeter,
                    __ctx.GlobalParams.StepIntegral, out zondCount,
                    out pointCount, out phantDepth);
                  ushort realCount = 0;
                  while (zondCount > 0)
                  {
                    ushort count = Math.Min((ushort)19, zondCount);
                    ReadCharacteristic("Инклинометрическая кривая3", 0xFFF9, count, zondCount,
                      true, __ctx.GetCurRange().GeophZond, __ctx.Prm);
                    zondCount -= count;
                    realCount += count;
                    ushort position = (ushort)(20 + (realCount * 15) / pointCount);
                    lsw.SetCator(position);
                  }

                  if (realCount != pointCount)
                  {
                    __ctx.Prm.IK3.Values = new double[0];
                    __ctx.Prm.IKRange = new int[0];
                  }
                  break;
                }
            }
          }
        }
        finally
        {
          // Передет в нормальный вид.
          wrt.Write(DiplomatInC.GetWorkingParamsSetFrame());
        }
      }
    }

    /// <summary>
    /// Sets the mask in the AdcSet value, writes the working parameters with it and then the three
    /// ADC setting fields through wrt. The port is closed in the finally block even if a write
    /// throws, and the exception still propagates.
    /// </summary>
    public override void Close(object param)
    {
      try
      {
        // Задаем режим 1
        Registrator.AdcSetting adc = AdcSet;
        adc.Mask = 255410;
        WriteWorkingParams(adc.Mask, 1);
        wrt.Write(adc.AdcSetting14);
        wrt.Write(adc.AdcSetting58);
        wrt.Write(adc.AdcSettingC);
      }
      finally
      {
        if (port != null)
          port.Close();
      }
    }
  }
}
