/*
 * Signals a cancelled operation; it adds nothing to Exception itself.
 */
using System;

namespace Brideno {
	public class CancelException:Exception {
	}
}
