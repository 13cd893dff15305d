using System.Threading.Tasks;

namespace BririTra.SharedCode.Licensing
{
    /// <summary>
    /// Checks whether the licence service answers.
    /// </summary>
    public class BIMcollabIDServiceClient
    {
        public bool PingEndpoint()
        {
            // The call runs on a worker thread: under Mono a web request made on a dialog's thread
            // can wait for that thread, which waits for the request, until the call times out.
            return Task.Run(() => new ControllerServiceCall().TestConnection()).Result == 0;
        }
    }
}
