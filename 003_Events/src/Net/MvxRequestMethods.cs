/*
 * Gives HTTP method names a shared set of instances: Get, Post, Put and Delete each wrap their
 * verb string, which Name returns. The constructor is public, so other names can be created too.
 */
namespace Events.Net
{
    public sealed class MvxRequestMethods
    {
        private readonly string _name;

        public MvxRequestMethods(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public static readonly MvxRequestMethods Get = new MvxRequestMethods("GET");

        public static readonly MvxRequestMethods Post = new MvxRequestMethods("POST");

        public static readonly MvxRequestMethods Put = new MvxRequestMethods("PUT");

        public static readonly MvxRequestMethods Delete = new MvxRequestMethods("DELETE");
    }
}
