using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ZenvoTix.Tests")]
