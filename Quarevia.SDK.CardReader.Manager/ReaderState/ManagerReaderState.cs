/*
 * Public reader state: a state value, its kind and a free-text message, all freely reassignable.
 * ReaderStateWrapper maps it to and from IReaderState.
 */
namespace Quarevia.SDK.CardReader.Manager.ReaderState
{
    public class ManagerReaderState
    {
        public ManagerStateOfCardReader State { get; set; }
        public ManagerStateOfCardReaderType TypeOfState { get; set; }
        public string Message { get; set; }  

        public ManagerReaderState(ManagerStateOfCardReader state, ManagerStateOfCardReaderType typeOfState, string message)
        {
            State = state;
            TypeOfState = typeOfState;
            Message = message;
        }
    }
}
