#!/usr/bin/env bash
# Builds the solution and runs the tests. Starts a local MariaDB for the MySQL back end on 127.0.0.1
# (port RALNEZO_DB_PORT, 3307 by default) with lower_case_table_names=1 when none answers there, and loads
# RALNEZODBMysql/sql/schema.sql into a fresh database "ralnezo".
set -euo pipefail
cd "$(dirname "$0")"
port=${RALNEZO_DB_PORT:-3307}
dir=${RALNEZO_DB_DIR:-/tmp/ralnezo-mariadb}
sock=$dir/mysqld.sock

if ! mariadb-admin --protocol=socket -S "$sock" -uroot ping >/dev/null 2>&1; then
	rm -rf "$dir" && mkdir -p "$dir"
	mariadb-install-db --user="$(id -un)" --datadir="$dir/data" --auth-root-authentication-method=socket >"$dir/install.log" 2>&1
	mariadbd --no-defaults --user="$(id -un)" --datadir="$dir/data" --socket="$sock" --port="$port" \
		--bind-address=127.0.0.1 --lower-case-table-names=1 --pid-file="$dir/mysqld.pid" >"$dir/mysqld.log" 2>&1 &
	for i in $(seq 60); do
		mariadb-admin --protocol=socket -S "$sock" -uroot ping >/dev/null 2>&1 && break
		sleep 1
	done
fi
mariadb -S "$sock" -uroot -e "drop database if exists ralnezo; create database ralnezo;
	create user if not exists 'ralnezo'@'127.0.0.1' identified by 'ralnezo';
	grant all on ralnezo.* to 'ralnezo'@'127.0.0.1';"
mariadb -S "$sock" -uroot ralnezo < RALNEZODBMysql/sql/schema.sql

export RALNEZO_MYSQL="Server=127.0.0.1;Port=$port;Database=ralnezo;Uid=ralnezo;Pwd=ralnezo;SslMode=None"
dotnet build RALNEZO.slnx
dotnet test tests/RALNEZO.Tests.csproj --no-build
