#!/usr/bin/env bash
# Installs what is missing (mono, Xvfb, MariaDB, nc), configures and starts MariaDB (no systemd needed)
# and loads db/WELVETRA_WCS.sql. Idempotent; run as root.
set -euo pipefail
cd "$(dirname "$0")"

missing=()
for p in mono-devel xvfb xauth mariadb-server netcat-openbsd; do
    dpkg-query -W -f='${Status}' "$p" 2>/dev/null | grep -q 'install ok installed' || missing+=("$p")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${missing[@]}"
fi

cat > /etc/mysql/mariadb.conf.d/60-garvoza.cnf <<'EOF'
[mysqld]
lower_case_table_names = 1
character-set-server = utf8mb4
collation-server = utf8mb4_general_ci
sql_mode = NO_ENGINE_SUBSTITUTION
bind-address = 127.0.0.1
port = 3306
EOF

datadir=/var/lib/mysql
install -d -o mysql -g root /run/mysqld
install -d -o mysql -g adm /var/log/mysql
install -d -o mysql -g mysql "$datadir"
marker=$datadir/garvoza_lower_case_table_names
running() { mariadb-admin ping >/dev/null 2>&1; }
stop() {
    if running; then
        mariadb-admin shutdown
        for _ in $(seq 60); do running || return 0; sleep 1; done
    fi
}

# A running server started with other settings is restarted with these.
if running && [ "$(mariadb -N -B -e 'select concat(@@lower_case_table_names, @@sql_mode, @@character_set_server)')" != "1NO_ENGINE_SUBSTITUTIONutf8mb4" ]; then
    stop
fi

# The data dir must be initialised with lower_case_table_names=1: (re)initialise it unless it holds other databases.
if [ ! -d "$datadir/mysql" ] || [ "$(cat "$marker" 2>/dev/null)" != 1 ]; then
    stop
    others=$(find "$datadir" -mindepth 1 -maxdepth 1 -type d ! -name mysql ! -name performance_schema ! -name sys \
             ! -iname welvetra_wcs ! -name '#*' ! -name lost+found -printf '%f ')
    if [ -d "$datadir/mysql" ] && [ -n "$others" ]; then
        echo "setup.sh: keeping $datadir, it holds other databases: $others"
    else
        find "$datadir" -mindepth 1 -delete
        install -d -o mysql -g mysql "$datadir"
        mariadb-install-db --user=mysql --datadir="$datadir" --skip-test-db >/var/log/mysql/install-db.log 2>&1 \
            || { cat /var/log/mysql/install-db.log; exit 1; }
    fi
    echo 1 > "$marker"
fi

if ! running; then
    setsid mariadbd --user=mysql --log-error=/var/log/mysql/error.log </dev/null >/dev/null 2>&1 &
    for _ in $(seq 60); do running && break; sleep 1; done
    running || { tail -n 20 /var/log/mysql/error.log; exit 1; }
fi

# --keep (the start command) leaves an existing database as it is.
if [ "${1:-}" = "--keep" ] && mariadb -e 'use WELVETRA_WCS' 2>/dev/null; then
    echo "setup.sh: MariaDB running, WELVETRA_WCS kept"
    exit 0
fi
mariadb < WELVETRA_WCS.sql
echo "setup.sh: MariaDB running, WELVETRA_WCS loaded"
