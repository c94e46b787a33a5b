/*
 * Callback signature that receives one message string and returns nothing.
 */
namespace GarleVik.zmq
{
    public delegate void OnMessage(string message);
}
