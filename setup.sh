#!/bin/bash
# Installs what a fresh Debian machine with the .NET SDK lacks to build and run this project.
set -euo pipefail
apt-get update -qq
DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel xvfb libmono-sqlite4.0-cil fonts-dejavu-core >/dev/null
bash "$(dirname "$0")/stubs/WeldeVia/register.sh"
bash "$(dirname "$0")/stubs/Portal/setup.sh"
