#!/usr/bin/env bash
# Starts what the programs and tests need on this machine, when it is not running yet:
# PostgreSQL on 127.0.0.1:5432 with role/database cdms (schema CDMSServer/sql/cdms.sql),
# and vsftpd on 127.0.0.1:21 with the storage user.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! pg_isready -h 127.0.0.1 -q 2>/dev/null; then
  service postgresql start >/dev/null
  for i in $(seq 1 30); do pg_isready -h 127.0.0.1 -q && break; sleep 1; done
fi
su postgres -c "psql -tAc \"select 1 from pg_roles where rolname='cdms'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"create user cdms with password 'cdms' superuser\""
su postgres -c "psql -tAc \"select 1 from pg_database where datname='cdms'\"" | grep -q 1 ||
  su postgres -c "createdb -O cdms cdms"
PGPASSWORD=cdms psql -q -h 127.0.0.1 -U cdms cdms -v ON_ERROR_STOP=1 -f CDMSServer/sql/cdms.sql >/dev/null
# Storage rows reach their files by FTP as the user named in Storage.cs (FTP_USER / FTP_PASSWORD).
id FTP_USER >/dev/null 2>&1 || { useradd -m -s /bin/bash FTP_USER && echo 'FTP_USER:FTP_PASSWORD' | chpasswd; }
# The output-file action of a workflow branch (DefOutFile.FTPClient) logs in as the user named there.
id FTP_USER_PLACEHOLDER >/dev/null 2>&1 || { useradd -m -s /bin/bash FTP_USER_PLACEHOLDER && echo 'FTP_USER_PLACEHOLDER:FTP_PASSWORD_PLACEHOLDER' | chpasswd; }
if ! (exec 3<>/dev/tcp/127.0.0.1/21) 2>/dev/null; then
  mkdir -p /var/run/vsftpd/empty
  /usr/sbin/vsftpd "$PWD/.ci/vsftpd.conf"
  for i in $(seq 1 20); do (exec 3<>/dev/tcp/127.0.0.1/21) 2>/dev/null && break; sleep 0.5; done
fi
