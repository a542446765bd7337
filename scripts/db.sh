#!/bin/bash
# Starts MariaDB on 127.0.0.1:3306 with sql_mode=MSSQL if it is not running, creates the login
# backend/backend and the databases dbo (setting conn) and dbolocal (setting connLocal), and loads
# every 005_TelleVo/sql/*.sql in name order into each of them that has no table yet or was loaded
# from other files (an md5 of the files is kept beside the data).
#   scripts/db.sh           start, load the databases that are empty or out of date
#   scripts/db.sh --reload  start, drop both databases and load them again
# Run as root (the mysql client logs in as root through the unix socket).
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
SQL="mysql --protocol=socket -uroot"
up() { mysqladmin --protocol=socket -uroot ping >/dev/null 2>&1; }

if ! up; then
    [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql --datadir=/var/lib/mysql >/dev/null
    mkdir -p /run/mysqld && chown mysql: /run/mysqld
    setsid mysqld_safe --user=mysql --bind-address=127.0.0.1 --port=3306 --sql-mode=MSSQL --lower-case-table-names=1 >/dev/null 2>&1 </dev/null &
    for i in $(seq 60); do up && break; sleep 1; done
    up || { echo "db.sh: MariaDB did not start" >&2; exit 1; }
fi

$SQL -e "SET GLOBAL sql_mode='MSSQL'"
for h in localhost 127.0.0.1 %; do
    $SQL -e "CREATE USER IF NOT EXISTS 'backend'@'$h' IDENTIFIED BY 'backend'; GRANT ALL ON *.* TO 'backend'@'$h'"
done

FILES=$(LC_ALL=C ls "$ROOT"/005_TelleVo/sql/*.sql 2>/dev/null || true)
SUM=$(cat $FILES </dev/null | md5sum | cut -d' ' -f1)
DATA=$($SQL -N -e "SELECT @@datadir")
for db in dbo dbolocal; do
    n=$($SQL -N -e "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = '$db'")
    [ "$1" = --reload ] || [ "$n" = 0 ] || [ "$(cat "$DATA/backend-$db.md5" 2>/dev/null)" != "$SUM" ] || continue
    $SQL -e "DROP DATABASE IF EXISTS $db; CREATE DATABASE $db CHARACTER SET utf8mb4"
    for f in $FILES; do
        $SQL "$db" <"$f" || { echo "db.sh: $f failed on $db" >&2; exit 1; }
    done
    echo "$SUM" >"$DATA/backend-$db.md5"
    echo "db.sh: $db loaded"
done
