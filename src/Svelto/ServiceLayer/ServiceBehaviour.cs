using System;

namespace Svelto.ServiceLayer
{
    public class ServiceBehaviour
    {
        Action _mainBehaviour;
        Action _alternativeBehaviour;

        public ServiceBehaviour(string errorTitle, string errorBody)
        {
            this.errorTitle = errorTitle;
            this.errorBody = errorBody;
        }

        public string errorTitle { get; private set; }

        public string errorBody { get; private set; }

        public string mainText { get; private set; }

        public string alternativeText { get; private set; }

        public int errorCode { get; set; }

        internal DisconnectReason reasonID { get; set; }

        public Exception exceptionThrown { get; set; }

        public void SetAlternativeBehaviour(Action alternativeBehaviour, string alternativeText)
        {
            _alternativeBehaviour = alternativeBehaviour;
            this.alternativeText = alternativeText;
        }

        public void MainBehaviour()
        {
            if (_mainBehaviour != null)
            {
                _mainBehaviour();
            }
        }

        public void Alternative()
        {
            if (_alternativeBehaviour != null)
            {
                _alternativeBehaviour();
            }
        }

        public void Failed(Exception exception, IServiceFailedAnswer answer, bool throwIfUnanswered)
        {
            exceptionThrown = exception;
            if (answer != null && answer.failed != null)
            {
                answer.failed(this);
            }
            else if (throwIfUnanswered)
            {
                throw exception;
            }
        }
    }
}
