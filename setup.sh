#!/bin/bash
# Installs what a fresh Debian machine with the .NET SDK lacks to build and run this project.
set -euo pipefail
apt-get update -qq
DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel xvfb libmono-sqlite4.0-cil fonts-dejavu-core locales >/dev/null
# the German locale the README's start command names (LANG=de_DE.UTF-8): without it Mono's Encoding.Default is us-ascii
sed -i 's/^# *de_DE.UTF-8 UTF-8/de_DE.UTF-8 UTF-8/' /etc/locale.gen
grep -q '^de_DE.UTF-8 UTF-8' /etc/locale.gen || echo 'de_DE.UTF-8 UTF-8' >> /etc/locale.gen
locale-gen >/dev/null
bash "$(dirname "$0")/stubs/WeldeVia/register.sh"
bash "$(dirname "$0")/stubs/Portal/setup.sh"
