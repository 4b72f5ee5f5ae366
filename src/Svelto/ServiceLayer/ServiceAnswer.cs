using System;

namespace Svelto.ServiceLayer
{
    public class ServiceAnswer : IServiceAnswer
    {
        public ServiceAnswer(Action<ServiceBehaviour> failed)
        {
            this.failed = failed;
        }

        public ServiceAnswer(Action succeed, Action<ServiceBehaviour> failed = null)
        {
            this.succeed = succeed;
            this.failed = failed;
        }

        public Action succeed { get; private set; }

        public Action<ServiceBehaviour> failed { get; private set; }
    }

    public class ServiceAnswer<Success> : IServiceAnswer<Success>
    {
        public ServiceAnswer(Action<Success> succeed, Action<ServiceBehaviour> failed = null)
        {
            this.succeed = succeed;
            this.failed = failed;
        }

        public Action<Success> succeed { get; private set; }

        public Action<ServiceBehaviour> failed { get; private set; }
    }
}
