// Stand-in for NModbus (not served here): the point-source interface of a Modbus data store.
namespace NModbus
{
    /// <summary>A block of Modbus points (coils, inputs or registers) addressed from 0.</summary>
    public interface IPointSource<TPoint>
    {
        TPoint[] ReadPoints(ushort startAddress, ushort numberOfPoints);

        void WritePoints(ushort startAddress, TPoint[] points);
    }
}
