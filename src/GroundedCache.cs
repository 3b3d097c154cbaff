using Unity.Entities;
using Unity.NetCode;

using Unity.Collections;

using System.Runtime.CompilerServices;

