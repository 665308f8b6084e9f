/*
 * Reports whether NFC is available and raises TagScanned with a string for each scanned tag.
 */
using System;

namespace Visitors.app.PrintStation;

public interface INfcManager
{

    event EventHandler<string> TagScanned;

    bool IsNfcAvailable();

}
