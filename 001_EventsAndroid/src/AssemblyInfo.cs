using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Events.Tests")]
