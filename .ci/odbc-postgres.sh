#!/bin/bash
# Test set-up for the ODBC source of the import tool (010 ODBCSQLDbConnector): a throwaway PostgreSQL
# server on 127.0.0.1 (data under /tmp), a small database with an asset table of two clients, and a
# system ODBC data source over Debian's odbc-postgresql driver and unixODBC.
# Run as root, after setup.sh. Settings (environment, with defaults):
#   ANL_PG_DIR=/tmp/anl-odbc-pg  ANL_PG_PORT=54329  ANL_ODBC_DSN=AnlImportTest
# The tests read ANL_ODBC_DSN, ANL_PG_PORT (and ANL_PG_HOST=127.0.0.1) with the same defaults; user/password anl/anl, database anlimport.
set -euo pipefail
dir="${ANL_PG_DIR:-/tmp/anl-odbc-pg}"
port="${ANL_PG_PORT:-54329}"
dsn="${ANL_ODBC_DSN:-AnlImportTest}"
bin=/usr/lib/postgresql/15/bin

if ! dpkg -s postgresql odbc-postgresql unixodbc >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql odbc-postgresql unixodbc >/dev/null
fi

# a server left from an earlier run is stopped and its cluster thrown away
if [ -f "$dir/data/postmaster.pid" ]; then
    runuser -u postgres -- "$bin/pg_ctl" -D "$dir/data" stop -m fast >/dev/null || true
fi
rm -rf "$dir"
mkdir -p "$dir"
chown postgres:postgres "$dir"
echo anl > "$dir/pw"
chown postgres "$dir/pw"
runuser -u postgres -- "$bin/initdb" -D "$dir/data" -U postgres --auth-local=trust --auth-host=scram-sha-256 \
    --pwfile="$dir/pw" -E UTF8 --locale=C.UTF-8 >/dev/null
runuser -u postgres -- "$bin/pg_ctl" -D "$dir/data" -l "$dir/server.log" -w \
    -o "-c listen_addresses=127.0.0.1 -c port=$port -c unix_socket_directories=$dir" start >/dev/null

runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -h "$dir" -p "$port" -d postgres <<'SQL'
CREATE ROLE anl LOGIN PASSWORD 'anl';
CREATE DATABASE anlimport OWNER anl;
SQL
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -h "$dir" -p "$port" -U anl -d anlimport <<'SQL'
CREATE TABLE anlagen (
    mdt_id integer, wj_id integer, wj_von date, wj_bis date, wg_fibukonto integer, wg_nummer integer,
    wg_bezeichnung varchar(60), wg_anschaffungs_datum date, per_akhk_beginn numeric(15,2),
    per_akhk_zugaenge numeric(15,2), per_bw_beginn numeric(15,2), per_bw_ende numeric(15,2),
    mdt_nr integer, mdt_name varchar(60), mdt_beraternummer integer);
INSERT INTO anlagen VALUES
    (1, 1, '2024-01-01', '2024-12-31', 420, 1, 'PKW', '2020-03-01', 30000.00, 0.00, 12000.00, 6000.00, 1, 'Huber KG', 7),
    (1, 1, '2024-01-01', '2024-12-31', 650, 1, 'Regal', '2024-06-15', 0.00, 1200.00, 0.00, 1100.00, 1, 'Huber KG', 7),
    (2, 1, '2024-01-01', '2024-12-31', 490, 1, 'Maschine', '2021-01-01', 50000.00, 0.00, 40000.00, 30000.00, 2, 'Maier GmbH', 8),
    (2, 1, '2024-01-01', '2024-12-31', 490, 2, 'Gabelstapler', '2022-07-01', 25000.00, 0.00, 20000.00, 15000.00, 2, 'Maier GmbH', 8);
SQL

# system data source (/etc/odbc.ini) over the driver the package registers in /etc/odbcinst.ini
odbcinst -u -s -l -n "$dsn" >/dev/null 2>&1 || true
cat > "$dir/dsn.ini" <<INI
[$dsn]
Description=Anlagen-Import Test (PostgreSQL)
Driver=PostgreSQL Unicode
Servername=127.0.0.1
Port=$port
Database=anlimport
Username=anl
Password=anl
INI
odbcinst -i -s -l -f "$dir/dsn.ini" >/dev/null
echo "PostgreSQL on 127.0.0.1:$port (data $dir), ODBC DSN $dsn"
