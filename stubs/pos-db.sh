#!/usr/bin/env bash
# Stand-in for the POS system's database server. The POS system and its data are not to be had
# here, so this starts a MariaDB server of its own (data folder outside the checkout, 127.0.0.1:3306
# and /run/mysqld/mysqld.sock, lower-case table names as on Windows), gives it the account
# archiver/archiver and loads the stand-in POS schema `pos` from pos.sql beside this file.
#   bash stubs/pos-db.sh start   start (or reuse) the server and load `pos` afresh
#   bash stubs/pos-db.sh stop    stop the server that start began
set -euo pipefail

here=$(cd "$(dirname "$0")" && pwd)
dir=${POS_DB_DIR:-/tmp/data-archiver-pos-db}
socket=/run/mysqld/mysqld.sock
pidfile=$dir/mariadbd.pid

running() {
    [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null
}

root_sql() {
    mariadb --no-defaults -uroot --socket="$socket" "$@"
}

case "${1:-}" in
start)
    mkdir -p "$dir" /run/mysqld
    if [ ! -d "$dir/data/mysql" ]; then
        mariadb-install-db --no-defaults --datadir="$dir/data" --user="$(id -un)" \
            --lower-case-table-names=1 --skip-test-db >"$dir/install.log" 2>&1
    fi
    if ! running; then
        mariadbd --no-defaults --datadir="$dir/data" --user="$(id -un)" --pid-file="$pidfile" \
            --socket="$socket" --port=3306 --bind-address=127.0.0.1 --lower-case-table-names=1 \
            --log-error="$dir/error.log" >/dev/null 2>&1 &
        for _ in $(seq 1 60); do
            root_sql -e "SELECT 1" >/dev/null 2>&1 && break
            sleep 1
        done
    fi
    running && root_sql -e "SELECT 1" >/dev/null || { cat "$dir/error.log" >&2; exit 1; }
    root_sql <<'SQL'
DELETE FROM mysql.global_priv WHERE `User` = '';
FLUSH PRIVILEGES;
CREATE USER IF NOT EXISTS 'archiver'@'%' IDENTIFIED BY 'archiver';
GRANT ALL PRIVILEGES ON *.* TO 'archiver'@'%' WITH GRANT OPTION;
DROP DATABASE IF EXISTS `pos`;
CREATE DATABASE `pos`;
SQL
    root_sql pos <"$here/pos.sql"
    echo "stand-in POS database ready: schema pos on 127.0.0.1:3306, account archiver/archiver"
    ;;
stop)
    if running; then
        kill "$(cat "$pidfile")"
        for _ in $(seq 1 30); do
            running || break
            sleep 1
        done
    fi
    ;;
*)
    echo "usage: $0 start|stop" >&2
    exit 2
    ;;
esac
