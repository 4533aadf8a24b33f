#!/bin/bash
# Setup step for the accounting engine stand-in (stubs/WeldeVia): ResourceConnection finds weldevia.dll
# through HKLM\SOFTWARE\DORRINEX\setup\Destinations ZMISPATH. This writes that value into Mono's own
# file registry, pointing at the built stand-in (run after the build; MONO_IOMAP=all at run time).
set -euo pipefail
dir="$(cd "$(dirname "$0")" && pwd)/bin/Debug"
csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\DORRINEX\\setup\\Destinations\", \"ZMISPATH\", @\"$dir\");"
