#!/usr/bin/env bash
# Starts MariaDB (data in run/mariadb, the schema loaded, a login for GP_USER) and the SQL Server
# stand-in on 127.0.0.1:SQL_PORT, each unless it is running already. Needs a built checkout.
set -eu
top=$(cd "$(dirname "$0")/../.." && pwd)
run="$top/run"
sock="$run/mariadb.sock"
port="${SQL_PORT:-1433}"
mkdir -p "$run"
cat > "$run/my.cnf" <<CNF
[mysqld]
datadir=$run/mariadb
socket=$sock
pid-file=$run/mariadb.pid
skip-networking
lower_case_table_names=1
CNF
if ! mariadb-admin --socket="$sock" ping >/dev/null 2>&1; then
  [ -d "$run/mariadb/mysql" ] || mariadb-install-db --defaults-file="$run/my.cnf" --user=root >/dev/null
  mariadbd --defaults-file="$run/my.cnf" --user=root >"$run/mariadb.log" 2>&1 &
  for i in $(seq 60); do mariadb-admin --socket="$sock" ping >/dev/null 2>&1 && break; sleep 0.5; done
fi
mariadb --socket="$sock" < "$top/stubs/SqlServer/schema.sql"
mariadb --socket="$sock" -e "CREATE USER IF NOT EXISTS '${GP_USER:-sa}'@'localhost';
  ALTER USER '${GP_USER:-sa}'@'localhost' IDENTIFIED BY '${GP_PASSWORD:-Access1}';
  GRANT ALL ON *.* TO '${GP_USER:-sa}'@'localhost';"
if ! (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; then
  dotnet "$top/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" "$port" "Server=$sock;Protocol=Unix" >"$run/sqlserver.log" 2>&1 &
  for i in $(seq 60); do (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break; sleep 0.5; done
fi
