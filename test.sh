#!/usr/bin/env bash
# Installs PostgreSQL where it is missing, starts it and the Consul stand-in, and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
compgen -G '/usr/lib/postgresql/*/bin/postgres' >/dev/null && command -v python3 >/dev/null ||
  { apt-get update && apt-get install -y postgresql python3; }
service postgresql start
su postgres -c "psql -c \"ALTER USER postgres PASSWORD 'postgres'\""
python3 stubs/consul_kv.py 2>/dev/null &
trap "kill $!" EXIT
Abp__Telemetry__IsEnabled=false dotnet test test
