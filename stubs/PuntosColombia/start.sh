#!/bin/bash
# Starts the Puntos Colombia stand-in (puntoscolombia.py) on 127.0.0.1:8098 in the background unless something listens there.
cd "$(dirname "$0")"
listening() { (exec 3<>/dev/tcp/127.0.0.1/8098) 2>/dev/null; }
listening && exit 0
nohup python3 puntoscolombia.py 8098 >"${TMPDIR:-/tmp}/stub-puntoscolombia.log" 2>&1 </dev/null &
for i in $(seq 50); do listening && exit 0; sleep 0.1; done
echo "stubs/PuntosColombia: not listening on 8098" >&2; exit 1
