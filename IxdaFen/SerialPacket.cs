/*
 * Declares an empty class that holds no data and defines no behaviour.
 */
namespace IxdaFen
{
    public class SerialPacket
    {
    }
}
