namespace BririTra.SharedCode.Licensing
{
    /// <summary>
    /// Checks whether the licence service answers.
    /// </summary>
    public class BIMcollabIDServiceClient
    {
        public bool PingEndpoint()
        {
            return new ControllerServiceCall().TestConnection() == 0;
        }
    }
}
