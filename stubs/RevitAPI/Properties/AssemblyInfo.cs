// Stands in for the host's API: lets the UI stand-in (RevitAPIUI) reach the document store behind the public API.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("RevitAPIUI")]
