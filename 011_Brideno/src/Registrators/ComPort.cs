using System;
using System.IO.Ports;
using System.IO;

namespace Brideno.Registrators
{
  public class ComPort
  {
    private SerialPort internalPort;

    private BinaryReader rdr;
    private BinaryWriter wrt;


    public virtual bool IsOpen
    {
      get { return internalPort.IsOpen; }
    }

    public virtual void Close()
    {
      internalPort.Close();
    }

    /// <summary>
    /// Создает объект ComPort, задавая все параметры СОМпорта
    /// </summary>
    /// <param name="portName">Название порта, например, "COM1"</param>
    /// <param name="baudRate">Скорость порта, например, 9600</param>
    /// <param name="timeOuts">Таймаут порта, например, 500 мс</param>
    public ComPort(string portName, int baudRate, int timeOuts)
    {
      // The port is opened here, so a missing or busy port name makes the constructor throw and no
      // object is created.
      internalPort = new SerialPort(portName, baudRate);
      internalPort.ReadTimeout = timeOuts;
      internalPort.WriteTimeout = timeOuts;
      // The baud rate is already passed to the SerialPort constructor; assigning it again leaves
      // the value unchanged.
      internalPort.BaudRate = baudRate;
      internalPort.Open();

      rdr = new BinaryReader(internalPort.BaseStream);
      wrt = new BinaryWriter(internalPort.BaseStream);
    }

    /// <summary>
    /// Leaves internalPort, rdr and wrt null, so only subclasses that override every member that
    /// touches them can use this constructor.
    /// </summary>
    public ComPort() // создает ком-порт без открытия
    {
    }

    public virtual void ClearPort()
    {
     internalPort.DiscardInBuffer();
     internalPort.DiscardOutBuffer();
    }

    /// <summary>
    /// Читает массив байт заданного размера из внутреннего порта
    /// </summary>
    /// <param name="count">размер массива</param>
    /// <returns>массив байт</returns>
    public virtual byte[] ReadBytes(int count)
    {
      return rdr.ReadBytes(count);
    }

    /// <summary>
    /// Читает байт из внутреннего COM-порта.
    /// </summary>
    /// <returns>байт</returns>
    public virtual byte ReceiveByte()
    {
      // BinaryReader.ReadBytes returns a shorter array at end of stream, so an empty result throws
      // IndexOutOfRangeException here instead of returning a byte.
      return rdr.ReadBytes(1)[0];
    }

    public virtual void SendBytes(byte[] buf)
    {
      wrt.Write(buf);
    }

    public void SendByte(params GekCmd[] b)
    {
      byte[] buf = new byte[b.Length];
      for (int i = 0; i < b.Length; i++)
        buf[i] = (byte)b[i];
      SendBytes(buf);
    }
    public void SendByte(params int[] b)
    {
      byte[] buf = new byte[b.Length];
      for (int i = 0; i < b.Length; i++)
        buf[i] = Convert.ToByte(b[i]);
      SendBytes(buf);
    }
    public virtual void SetTimeOuts(int timeOuts)
    {
      internalPort.ReadTimeout = timeOuts;
      internalPort.WriteTimeout = timeOuts;
    }


  }
}
