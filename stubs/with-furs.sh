#!/usr/bin/env bash
# Runs one of this project's programs against stubs/FursStub, the stand-in for FURS's fiscal
# verification server: makes the test certificates (stubs/certs.sh), starts the stub on loopback,
# runs the program in its output folder with DAVBLAG_URL pointing at the stub, then shows the
# stub's log and stops it.   Usage: bash stubs/with-furs.sh FOLDER PROGRAM.exe [ARGUMENTS...]
set -euo pipefail
stubs=$(cd "$(dirname "$0")" && pwd)
export XDG_CONFIG_HOME=${XDG_CONFIG_HOME:-$stubs/out/config} MONO_IOMAP=all
bash "$stubs/certs.sh"
url=http://127.0.0.1:${FURS_PORT:-8090}/v1/cash_registers
mono "$stubs/FursStub/bin/Debug/net48/FursStub.exe" "$url/" > "$stubs/out/furs.log" 2>&1 &
stub=$!
trap 'kill $stub 2>/dev/null' EXIT
until grep -q listening "$stubs/out/furs.log"; do kill -0 $stub; sleep 0.2; done
dir=$1
shift
(cd "$dir" && DAVBLAG_URL=$url mono "$@")
echo "--- FursStub log:"
cat "$stubs/out/furs.log"
