#!/usr/bin/env bash
# MelnoLio build, test and start commands (see README.md).
#   ./build.sh test   install what is missing, build the solution and run every test
set -euo pipefail
cd "$(dirname "$0")"
ROOT="$(pwd)"

install_deps() {
  local missing=()
  command -v mono >/dev/null || missing+=(mono-complete)
  if ((${#missing[@]})); then
    if [ "$(id -u)" = 0 ]; then SUDO=; else SUDO=sudo; fi
    $SUDO apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq "${missing[@]}" >/dev/null
  fi
}

build() { dotnet build MelnoLio.sln -nologo -v q; }

case "${1:-test}" in
  test)
    install_deps
    build
    dotnet test MelnoLio.sln --no-build -nologo
    ;;
  *)
    echo "usage: $0 test" >&2; exit 2 ;;
esac
