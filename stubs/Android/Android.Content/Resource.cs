// Stand-in for the framework's Android.Resource ids (the values are Android's own).
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Background = 0x01020000;
            public const int Content = 0x01020002;
            public const int Home = 0x0102002c;
            public const int List = 0x0102000a;
            public const int Progress = 0x0102000d;
            public const int SecondaryProgress = 0x0102000f;
        }

        public sealed class Attribute
        {
            public const int StateFocused = 0x0101009c;
            public const int StateEnabled = 0x0101009e;
            public const int StateSelected = 0x010100a1;
            public const int StatePressed = 0x010100a7;
            public const int StateActivated = 0x010102fe;
            public const int ActionBarSize = 0x010102eb;
        }

        public sealed class Color
        {
            public const int Transparent = 0x01060000;
            public const int White = 0x0106000b;
            public const int Black = 0x0106000c;
        }

        public sealed class Interpolator
        {
            public const int AccelerateDecelerate = 0x010a0004;
            public const int Linear = 0x010a0008;
        }

        public sealed class String
        {
            public const int Ok = 0x0104000a;
            public const int Cancel = 0x01040000;
        }
    }
}
